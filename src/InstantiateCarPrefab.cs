/*
 * Spawns the car prefab chosen in the menu as a child of this object and passes its four wheel
 * shapes to the CarController. The static CarSelector.carGraphicPrefab is set only when a car is
 * played from the menu; if it is null, the GameController is told to return to the menu.
 */
using UnityEngine;

public class InstantiateCarPrefab : MonoBehaviour {

    private void Awake() {

        GameObject go = CarSelector.carGraphicPrefab;
        CarController cc = GetComponent<CarController>();

        if(go != null) {
            go = Instantiate(go, this.transform);
            PlayerCarGraphics pcg = go.GetComponent<PlayerCarGraphics>();
            cc.InitializeWheels(pcg.GetWheelShapeFrontLeft(), pcg.GetWheelShapeFrontRight(), pcg.GetWheelShapeRearLeft(), pcg.GetWheelShapeRearRight());
        } else {
            //error, return to menu
            FindObjectOfType<GameController>().GoToMenu(true);
        }

    }

}
