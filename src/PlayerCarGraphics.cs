/*
 * Holds the four wheel mesh prefabs assigned in the Inspector and returns them through getters, in
 * the same front-left, front-right, rear-left, rear-right order that
 * CarController.InitializeWheels takes before cloning one under each wheel collider.
 */
using UnityEngine;

public class PlayerCarGraphics : MonoBehaviour
{
    [SerializeField]
    private GameObject wheelShapeFrontLeft;
    [SerializeField]
    private GameObject wheelShapeFrontRight;
    [SerializeField]
    private GameObject wheelShapeRearLeft;
    [SerializeField]
    private GameObject wheelShapeRearRight;

    public GameObject GetWheelShapeFrontLeft()
    {
        return this.wheelShapeFrontLeft;
    }

    public GameObject GetWheelShapeFrontRight()
    {
        return this.wheelShapeFrontRight;
    }

    public GameObject GetWheelShapeRearLeft()
    {
        return this.wheelShapeRearLeft;
    }

    public GameObject GetWheelShapeRearRight()
    {
        return this.wheelShapeRearRight;
    }
}
