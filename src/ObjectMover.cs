/*
 * Shifts this object along z by each amount the MoveObjectsBack event passes; the handler is added
 * in Awake and removed again in OnDestroy.
 */
using UnityEngine;

public class ObjectMover : MonoBehaviour
{
    private void Awake()
    {
        MoveEverythingBack.MoveObjectsBack += MoveBack;
    }

    private void OnDestroy()
    {
        MoveEverythingBack.MoveObjectsBack -= MoveBack;
    }

    private void MoveBack(float value)
    {
        transform.position += new Vector3(0f, 0f, value);
    }
}
