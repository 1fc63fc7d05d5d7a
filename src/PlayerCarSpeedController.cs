/*
 * Raises the car's speed cap by 1 each time its z passes the next multiple of interval, so at 250,
 * 500, 750 and so on by default.
 */
using UnityEngine;

public class PlayerCarSpeedController : MonoBehaviour {

    CarController controller;
    float counter = 1;

    [SerializeField]
    float interval = 250;

    void Awake()
    {
        controller = GetComponent<CarController>();
    }

    void Update()
    {
        if (transform.position.z > interval*counter)
        {
            controller.SetRelativeSpeed(1.0f);
            counter += 1;
        }
    }

}
