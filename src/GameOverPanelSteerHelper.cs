/*
 * Sets the game-over header for steer-helper mode and shows the cross only when the helper is off.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverPanelSteerHelper : MonoBehaviour {

    [SerializeField]
    private Text header;
    [SerializeField]
    private GameObject cross;

    private void Start() {
		if(FindObjectOfType<GameController>().UsingSteerHelper()) {
            header.text = "Using steer helper";
            cross.SetActive(false);
        } else {
            header.text = "Without steer helper";
            cross.SetActive(true);
        }
    }

}
