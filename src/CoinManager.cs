/*
 * Pools the coin objects tagged "Pickupable". Awake collects and hides them, SpawnCoin takes one
 * from the front of the pool, and DeactivateCoin puts one back.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoinManager : MonoBehaviour {

    [SerializeField]
    private List<GameObject> avalibleCoins;


    private void Awake() {

        // The list is rebuilt here, so any entries set in the inspector are discarded.
        avalibleCoins = new List<GameObject>();

        GameObject [] objs = GameObject.FindGameObjectsWithTag("Pickupable");

        foreach(GameObject go in objs) {
            avalibleCoins.Add(go);
            go.SetActive(false);
        }

    }

    public void SpawnCoin(Vector3 pos) {

        // When the pool is empty, no coin appears. A taken coin sits 1.5 units above pos and
        // leaves the pool until it is returned.
        if (avalibleCoins.Count != 0) {
            avalibleCoins[0].SetActive(true);
            avalibleCoins[0].transform.position = pos + new Vector3(0, 1.5f, 0);
            avalibleCoins.Remove(avalibleCoins[0]);
        }

    }

    public void DeactivateCoin(GameObject coin) {
        // The coin's remembered AI car is cleared so a reused coin starts fresh.
        coin.GetComponent<CoinScript>().NullifyInitialCar();
        coin.SetActive(false);
        avalibleCoins.Add(coin);
    }
}
