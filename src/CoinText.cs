/*
 * Shows the saved coin balance on this Text and creates the "Coins" key with 0 if it is missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinText : MonoBehaviour {

    private Text text;

    private void Awake() {
        text = GetComponent<Text>();
    }

    private void Start() {
        if (PlayerPrefs.HasKey("Coins")) {
            text.text = PlayerPrefs.GetFloat("Coins") + "";
        }
        else {
            PlayerPrefs.SetFloat("Coins", 0);
            text.text = "0";
        }
    }

    public void UpdateCoinText(string txt) {
        text.text = txt;
    }

}
