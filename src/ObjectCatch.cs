/*
 * Trigger volume that acts on whatever enters it by tag. Road and graphic pieces are hidden, AI
 * cars return to SpawnCarScript's inactive pool, pickups go back to CoinManager, and the player
 * entering ends the game.
 */
using UnityEngine;

public class ObjectCatch : MonoBehaviour
{
    // used to recycle car AI
    [SerializeField]
    private SpawnCarScript spawnCarScript;

    private void OnTriggerEnter(Collider target)
    {
        // if getting objects that the player has passed / avoided
        if (target.tag == "Road")
        {
            target.gameObject.SetActive(false);
        }
        if (target.tag == "Graphic")
        {
            target.gameObject.SetActive(false);
        }
        if (target.tag == "CarAI")
        {
            spawnCarScript.DeactivateCar(target.gameObject);
        }
        if (target.tag == "Player")
        {
            // Looks up the object named GameController on each hit, so that name must exist.
            GameObject.Find("GameController").GetComponent<GameController>().GameOver();
        }
        if (target.tag == "Pickupable")
        {
            FindObjectOfType<CoinManager>().DeactivateCoin(target.gameObject);
        }
    }
}
