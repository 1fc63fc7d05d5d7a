/*
 * Turns this UI object's z rotation to match a steering value. With usingSteerHelper set, Awake
 * finds the Player-tagged car's CarController and Update feeds in its current angle each frame.
 */
using UnityEngine;

public class RotateWheelScript : MonoBehaviour
{
    private RectTransform trans;
    [SerializeField]
    private bool usingSteerHelper;
    private CarController playerCarController;
    private float maxRotation = 90.0f;

    public void RotateWheel(float rotation)
    {
        // A value of 1 gives -90 degrees and -1 gives 90.
        rotation *= -maxRotation;
        this.gameObject.transform.rotation = Quaternion.Euler(0.0f, 0.0f, rotation);
    }

    void Awake()
    {
        if (usingSteerHelper)
        {
            playerCarController = GameObject.FindGameObjectWithTag("Player").GetComponent<CarController>();
        }
    }

    void Update()
    {
        if (usingSteerHelper)
        {
            RotateWheel(playerCarController.GetCurrentAngle());
        }
    }
}
