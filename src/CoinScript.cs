/*
 * Handles coin pickups. The player collects a coin for one point and a sound, then the coin
 * returns to the pool. The coin also remembers the first AI car that touches it.
 */
using UnityEngine;

public class CoinScript : MonoBehaviour {

    private GameController gc;
    private GameObject initialCarThatSpawnedThisCoin;

    private void Awake() {
        gc = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
    }

    private void OnTriggerEnter(Collider target) {
        if(target.tag == "Player") {
            gc.AddCoin(1f);
            FindObjectOfType<AudioManager>().Play("Coin Pickup");
            FindObjectOfType<CoinManager>().DeactivateCoin(this.gameObject);
        }

        // The first AI car that touches the coin is stored. Any different AI car touching it
        // afterwards sends the coin back to the pool without awarding anything.
        if (target.tag == "CarAI") {
            if(initialCarThatSpawnedThisCoin == null) {
                initialCarThatSpawnedThisCoin = target.gameObject;
            }else if (target.gameObject != initialCarThatSpawnedThisCoin) {
                FindObjectOfType<CoinManager>().DeactivateCoin(this.gameObject);
            }
        }


    }

    public void NullifyInitialCar() {
        initialCarThatSpawnedThisCoin = null;
    }

}
