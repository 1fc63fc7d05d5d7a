/*
 * Sets this object's Slider from the device's sideways tilt each frame, and removes itself at
 * Start when there is no accelerometer.
 */
using UnityEngine;

public class TiltSteering : MonoBehaviour
{
    private UnityEngine.UI.Slider slider;

    void Start()
    {
        if (!SystemInfo.supportsAccelerometer)
        {
            Destroy(this);
            return;
        }
        slider = GetComponent<UnityEngine.UI.Slider>();
    }

    void Update()
    {
        if (Input.acceleration.x < 0)
        {
            // Squaring keeps the sign: x of -0.5 gives -0.25 and 0.5 gives 0.25, so small tilts
            // move the slider less.
            slider.value = -Input.acceleration.x * Input.acceleration.x;
        }
        else
        {
            slider.value = Input.acceleration.x * Input.acceleration.x;
        }
    }
}
