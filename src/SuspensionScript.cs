/*
 * Every frame, in the editor too, recomputes each child wheel collider's spring from its sprung
 * mass so the suspension oscillates at naturalFrequency with the given damping ratio, sets the
 * force point relative to the centre of mass, and can also size the suspension travel.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SuspensionScript : MonoBehaviour
{
    [Range(0f, 20f)]
    public float naturalFrequency = 10f;
    [Range(0f, 3f)]
    public float dampingRatio = 0.8f;
    [Range(-1f, 1f)]
    public float forceShift = 0.03f;
    public bool setSuspensionDistance = true;

    void Update ()
    {
        foreach (var wheelCollider in GetComponentsInChildren<WheelCollider>())
        {
            var spring = wheelCollider.suspensionSpring;
            spring.spring = Mathf.Pow(Mathf.Sqrt(wheelCollider.sprungMass) * naturalFrequency, 2);
            // Example: sprung mass 200 and frequency 10 give a spring of 20000, and ratio 0.8
            // gives a damper of 1.6 × sqrt(20000 × 200) = 3200.
            spring.damper = 2 * dampingRatio * Mathf.Sqrt(spring.spring * wheelCollider.sprungMass);
            wheelCollider.suspensionSpring = spring;
            Vector3 wheelRelativeBody = transform.InverseTransformPoint(wheelCollider.transform.position);
            var distance = GetComponent<Rigidbody>().centerOfMass.y - wheelRelativeBody.y + wheelCollider.radius;
            wheelCollider.forceAppPointDistance = distance - forceShift;
            if (spring.targetPosition > 0 && setSuspensionDistance)
            {
                // Static sag is mass × gravity ÷ spring, so dividing by targetPosition makes the
                // wheel rest at that fraction of its travel.
                wheelCollider.suspensionDistance = wheelCollider.sprungMass * Physics.gravity.magnitude / (spring.targetPosition * spring.spring);
            }
        }
    }
}
