/*
 * Ends the run through the scene's GameController when an object tagged Player collides with this
 * obstacle.
 */
using UnityEngine;

public class ObstacleCollision : MonoBehaviour
{
    private void OnCollisionEnter(Collision target)
    {
        if (target.gameObject.tag == "Player")
        {
            GameObject.Find("GameController").GetComponent<GameController>().GameOver();
            return;
        }
    }
}
