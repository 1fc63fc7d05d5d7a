/*
 * Keeps the camera at its starting position plus the target's z, so it follows forward motion but
 * ignores sideways and vertical movement.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    [SerializeField]
    private Transform toFollow;
    private Vector3 CameraOffset;

    private void Start()
    {
        this.CameraOffset = this.transform.position;
    }

    private void Update()
    {
        this.transform.position = new Vector3(0f, 0f, this.toFollow.position.z) + this.CameraOffset;
    }
}
