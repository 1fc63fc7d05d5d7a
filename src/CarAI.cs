/*
 * Steers a traffic car each physics step with a PID toward a target lane x and drives it at full
 * torque up to its speed cap. Opposing-side cars look toward negative z in their checks, so their
 * steering sign is flipped. Passers use line casts to pull out around a car ahead, then steer back
 * once they are past it and the return lane is clear. Hitting the player or another AI car cuts
 * drive, and a player hit ends the run.
 */
using UnityEngine;

[RequireComponent(typeof(CarController))]
public class CarAI : MonoBehaviour
{

    private CarController controller;
    private Rigidbody rb;
    public PID pid;

    // Store private variables
    private float torque;
    /// <summary>
    /// World x the PID steers toward; the passing logic moves it between 6 and 2.5, or between -6
    /// and -2.5 on the opposing side.
    /// </summary>
    [SerializeField]
    private float laneXpos = 2.5f;
    private float wheelAngle;
    private GameObject currentCarToPass;
    // Settings
    [SerializeField]
    private bool passer;
    private bool currentlyPassing;
    [SerializeField]
    private bool opposingSide; // set to true if the opposite side


    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
        controller = GetComponent<CarController>();
    }

    void Start()
    {
        torque = controller.GetMaxTorque();
    }

    // Every physic update
    void FixedUpdate()
    {
        wheelAngle = pid.Update(laneXpos, transform.position.x, Time.deltaTime);
        // Clamped to the -1 to 1 range that Move multiplies by maxAngle.
        wheelAngle = Mathf.Clamp(wheelAngle, -1f, 1f);

        if (opposingSide)
        {
            wheelAngle *= -1;
        }
        controller.Move(wheelAngle, torque);
    }

    private void Update()
    {
        // Check if vehicle is passer and if currently passing
        if (passer == true)
        {
            if (currentlyPassing == true)
            {
                Vector2 pos1, pos2;
                float newLaneXpos;
                float variance;

                // Detect Cars in front of AI
                if (opposingSide == false)
                {
                    // The line runs along x 6 from 20 ahead to 5 behind; variance -10 means this
                    // car must lead the recorded car by more than 10 along z before that car
                    // counts as passed.
                    pos1 = new Vector2(6f, 20f);
                    pos2 = new Vector2(6f, -5f);
                    newLaneXpos = 6f;
                    variance = -10f;
                }
                else
                {
                    pos1 = new Vector2(-6f, -20f);
                    pos2 = new Vector2(-6f, 5f);
                    newLaneXpos = -6f;
                    variance = 10f;
                }

                // Once the lead is reached, the tracked car is dropped and the return lane is
                // checked from 20 ahead down to the variance offset; a blocking car there is
                // recorded so the wait repeats. If the lane is free the car steers back, and the
                // next frame's check clears currentlyPassing.
                if (currentCarToPass != null)
                {
                    bool distanceCheck = false;
                    if (opposingSide == false && transform.position.z + variance > currentCarToPass.transform.position.z)
                    {
                        distanceCheck = true;
                    }
                    else if (opposingSide == true && transform.position.z + variance < currentCarToPass.transform.position.z)
                    {
                        distanceCheck = true;
                    }

                    if (distanceCheck)
                    {
                        currentCarToPass = null;
                        Vector2 pos3 = new Vector2(newLaneXpos, variance);
                        // If lane front is clear
                        if (IsLaneFree(pos1, pos3, true))
                        {
                            SetLanePos(newLaneXpos);
                        }
                    }
                }
                else if (IsLaneFree(pos1, pos2, false))
                {
                    // With no car tracked, a clear return lane ends the pass, and the not-passing
                    // check below then runs in this same frame.
                    SetLanePos(newLaneXpos);
                    currentlyPassing = false;
                }
            }

            // Check if not currently passing
            if (currentlyPassing == false)
            {
                Vector2 pos1, pos2;
                float newLaneXpos;

                // Detect Cars 
                if (opposingSide == false)
                {
                    // Looks along x 6 from 30 to 2 ahead, the car's own lane; an AI car there
                    // sends it to x 2.5 and is recorded as the car to pass.
                    pos1 = new Vector2(6f, 30f);
                    pos2 = new Vector2(6f, 2f);
                    newLaneXpos = 2.5f;
                }
                else
                {
                    pos1 = new Vector2(-6f, -30f);
                    pos2 = new Vector2(-6f, -2f);
                    newLaneXpos = -2.5f;
                }
                // Check Lanes
                if (!IsLaneFree(pos1, pos2, true))
                {
                    SetLanePos(newLaneXpos);
                    currentlyPassing = true;
                }
            }
        }
    }

    /// <summary>
    /// Vector2 x is an absolute world x and y is a z offset from this car, with both points raised
    /// 1 above its height. Only the first collider hit counts: another object tagged CarAI means
    /// blocked, while anything else or no hit means free.
    /// </summary>
    bool IsLaneFree(Vector2 v2pos1, Vector2 v2pos2, bool newCarToPass)
    {
        Vector3 pos1 = new Vector3(v2pos1.x, transform.position.y + 1, transform.position.z + v2pos1.y);
        Vector3 pos2 = new Vector3(v2pos2.x, transform.position.y + 1, transform.position.z + v2pos2.y);
        Debug.DrawLine(pos1, pos2, Color.red);
        RaycastHit hit;
        if (Physics.Linecast(pos1, pos2, out hit))
        {
            if (hit.transform.tag == "CarAI" && hit.transform.gameObject != gameObject)
            {
                if (newCarToPass)
                {
                    currentCarToPass = hit.transform.gameObject;
                }
                return false;
            }
            else
                return true;
        }
        return true;
    }

    public void SetLanePos(float value)
    {
        laneXpos = value;
    }

    /// <summary>
    /// currentlyPassing starts equal to passer, so a new passer first runs the return check and
    /// settles into its lane; passers get a speed cap of 27.5 and other cars 22.5.
    /// </summary>
    public void SetPasser(bool value)
    {
        passer = value;

        currentlyPassing = value;
        if (value == true)
        {
            controller.SetMaxSpeed(27.5f);
        }
        else
        {
            controller.SetMaxSpeed(22.5f);
        }
    }


    public void OnOpposingSide(bool value)
    {
        opposingSide = value;
    }

    /// <summary>
    /// A cap of 0 makes Move zero the torque, because speed is never below 0, and removing the
    /// constraints lets the car tumble.
    /// </summary>
    void OnCollisionEnter(Collision target)
    {
        if (target.gameObject.tag == "Player" || target.gameObject.tag == "CarAI")
        {
            rb.constraints = RigidbodyConstraints.None;
            controller.SetMaxSpeed(0);
        }
        if (target.gameObject.tag == "Player")
        {
            GameObject.Find("GameController").GetComponent<GameController>().GameOver();
        }
    }

}
