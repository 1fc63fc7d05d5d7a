/*
 * Asset made from the Cars/CarProperty menu that holds one car's name, price, payment kind and two
 * prefabs.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CarProperty", menuName = ("Cars/CarProperty"), order = 1)]
public class CarProperty : ScriptableObject {

    public string carName;
    public bool realMoney;
    public float carPrice;

    public GameObject carPrefabPlayable;
    public GameObject carPrefabSelector;
}
