/*
 * Spins a coin around Y at about 150 degrees per second, offset randomly by up to 25 per coin.
 */
using UnityEngine;

public class CoinRotator : MonoBehaviour {

    [SerializeField]
    private float rotateSpeed = 150f;


    private void Awake() {
        rotateSpeed += Random.Range(-25f, 25f);
    }

    private void Update() {
        transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
    }

}
