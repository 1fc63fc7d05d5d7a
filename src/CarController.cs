/*
 * Applies steering and drive torque to the car's wheel colliders and makes the visible wheels
 * follow them. InitializeWheels must run first, because it caches the rigidbody and colliders that
 * Move uses; cars tagged CarAI call it from Awake. Move steers the front wheels, drives front or
 * rear wheels according to FWD and RWD while speed is below maxSpeed, and copies each collider's
 * pose onto its first child. Other components raise or replace maxSpeed through the setters.
 */
using UnityEngine;

public class CarController : MonoBehaviour
{
    private Rigidbody rb;
    private WheelCollider[] wheels;
    private float currentAngle;

    [SerializeField]
    private float maxAngle = 15f;
    [SerializeField]
    private float maxTorque = 300f;
    [SerializeField]
    private float maxSpeed = 35f;
    private float speed = 0;
    /// <summary>
    /// With both flags false, Move never applies torque.
    /// </summary>
    public bool FWD;
    public bool RWD;
    public GameObject AiWheelShapeLeftFront;
    public GameObject AiWheelShapeRightFront;
    public GameObject AiWheelShapeLeftRear;
    public GameObject AiWheelShapeRightRear;

    /// <summary>
    /// Left or right comes from the sign of a collider's local x, and front or rear from its local
    /// z, so a collider at x 0 gets no shape and one at z 0 counts as rear. If any of the four
    /// shapes is null, none is created and a warning is logged for each collider.
    /// </summary>
    public void InitializeWheels(GameObject wheelShapeFrontLeft, GameObject wheelShapeFrontRight, GameObject wheelShapeRearLeft, GameObject wheelShapeRearRight)
    {
        this.rb = GetComponent<Rigidbody>();
        this.wheels = GetComponentsInChildren<WheelCollider>();
        for (int i = 0; i < this.wheels.Length; i++)
        {
            WheelCollider wheelCollider = this.wheels[i];
            if (wheelShapeFrontLeft != null && wheelShapeFrontRight != null && wheelShapeRearLeft != null && wheelShapeRearRight != null)
            {
                if (wheelCollider.transform.localPosition.x < 0f)
                {
                    GameObject wheelShape;
                    if (wheelCollider.transform.localPosition.z > 0f)
                    {
                        wheelShape = Instantiate(wheelShapeFrontLeft);
                    }
                    else
                    {
                        wheelShape = Instantiate(wheelShapeRearLeft);
                    }
                    // The clone has no parent yet, so its local and world position coincide here;
                    // parenting it afterwards keeps that world position, and Move later snaps it
                    // onto the wheel pose through GetChild(0).
                    wheelShape.transform.localPosition += new Vector3(-5f, -5f, -5f);
                    wheelShape.transform.parent = wheelCollider.transform;
                }
                else if (wheelCollider.transform.localPosition.x > 0f)
                {
                    GameObject wheelShape;
                    if (wheelCollider.transform.localPosition.z > 0f)
                    {
                        wheelShape = Instantiate(wheelShapeFrontRight);
                    }
                    else
                    {
                        wheelShape = Instantiate(wheelShapeRearRight);
                    }
                    wheelShape.transform.position += new Vector3(-5f, -5f, -5f);
                    wheelShape.transform.parent = wheelCollider.transform;
                }
            }
            else
            {
                Debug.LogWarning("Wheel Shape Not Setup Properly!");
            }
        }
    }

    private void Awake()
    {
        if (gameObject.tag == "CarAI")
        {
            this.InitializeWheels(this.AiWheelShapeLeftFront, this.AiWheelShapeRightFront, this.AiWheelShapeLeftRear, this.AiWheelShapeRightRear);
        }
    }

    /// <summary>
    /// Example: angle 0.5 with maxAngle 15 gives a steer of 7.5 degrees. Torque drops to 0 once
    /// speed reaches maxSpeed, so the cap works by removing drive rather than by braking; a
    /// collider at local z 0 neither steers nor has its torque set.
    /// </summary>
    public void Move(float angle, float torque)
    {
        speed = rb.velocity.magnitude;
        foreach (WheelCollider wheelCollider in wheels)
        {
            if (wheelCollider.transform.localPosition.z > 0f)
            {
                wheelCollider.steerAngle = angle * maxAngle;
                if (speed < maxSpeed && FWD == true)
                {
                    wheelCollider.motorTorque = torque;
                }
                else
                {
                    wheelCollider.motorTorque = 0;
                }
            }
            if (wheelCollider.transform.localPosition.z < 0f)
            {
                if (speed < maxSpeed && RWD == true)
                {
                    wheelCollider.motorTorque = torque;
                }
                else
                {
                    wheelCollider.motorTorque = 0;
                }
            }
            Quaternion worldRot;
            Vector3 worldPos;
            wheelCollider.GetWorldPose(out worldPos, out worldRot);
            // Treats the collider's first child as the visible wheel, so a collider with no
            // children throws here.
            Transform tf = wheelCollider.transform.GetChild(0);
            tf.position = worldPos;
            tf.rotation = worldRot;
        }
        this.currentAngle = angle;
    }

    public float GetCurrentAngle()
    {
        return this.currentAngle;
    }

    public void SetMaxSpeed(float speed)
    {
        maxSpeed = speed;
    }

    /// <summary>
    /// Adds to the current cap, so 35 plus 1 gives 36.
    /// </summary>
    public void SetRelativeSpeed(float speed)
    {
        maxSpeed += speed;
    }

    public float GetMaxTorque()
    {
        return maxTorque;
    }

    public float GetMaxSpeed()
    {
        return maxSpeed;
    }
}
