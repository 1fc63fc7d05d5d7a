/*
 * Drives the player's car each physics step, either steering by PID toward laneXpos in
 * steer-helper mode or applying the angle set through SetAngle. The mode is read once in Start
 * from GameController, whose Awake has already loaded it from the saved preference. On
 * GameOverEvent the speed cap drops to 0 and SetAngle stops accepting input.
 */
using UnityEngine;

[RequireComponent(typeof(CarController))]
public class CarInput : MonoBehaviour
{
    private CarController controller;
    private float angle;
    public PID pid;

    // private variables
    private float laneXpos = 2.2f;
    private bool gameOverBool;
    private float torque;
    private bool usingSteerHelper;

    private void Awake()
    {
        // Object Initialization
        GameController.GameOverEvent += GameOver;
        this.controller = GetComponent<CarController>();
    }

    private void OnDestroy()
    {
        GameController.GameOverEvent -= GameOver;
    }

    private void Start()
    {
        // The car starts already moving at its speed cap along z instead of accelerating from
        // rest.
        this.controller.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, this.controller.GetMaxSpeed());
        torque = controller.GetMaxTorque();
        usingSteerHelper = UsingSteerHelper();
    }

    // Input Buttons for pausing game (mostly for debug purposes)
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Time.timeScale = 0f;
        }
        if (Input.GetKeyDown(KeyCode.T))
        {
            Time.timeScale = 1f;
        }
    }

    /// <summary>
    /// Helper-mode steering keeps running after this; only manual angles are frozen.
    /// </summary>
    private void GameOver()
    {
        this.gameOverBool = true;
        this.controller.SetMaxSpeed(0f);
    }

    private void FixedUpdate()
    {
        if (usingSteerHelper)
        {
            // Uses the same PID and clamp scheme as CarAI, aimed at laneXpos, which is 2.2 by
            // default.
            float wheelAngle = pid.Update(laneXpos, transform.position.x, Time.deltaTime);
            wheelAngle = Mathf.Clamp(wheelAngle, -1f, 1f);
            controller.Move(wheelAngle, torque);
        }
        else
        {
            this.controller.Move(this.angle, torque);
        }
    }

    public void SetLaneXPos(float value)
    {
        laneXpos = value;
    }

    // Set angle value given by either steering wheel or steerhelper
    public void SetAngle(float value)
    {
        if (gameOverBool == false)
        {
            angle = value;
        }
    }

    // Getter method for if the player is using SteerHelper or not
    bool UsingSteerHelper()
    {
        return FindObjectOfType<GameController>().UsingSteerHelper();
    }
}
