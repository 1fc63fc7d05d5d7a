/*
 * On Start, fills four Text fields with the stored best scores and coin totals, kept separately
 * for play with and without the steer helper. Each value falls back to 0 when its PlayerPrefs key
 * is missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetCurrentHighScores : MonoBehaviour {

    [SerializeField]
    private Text highScoreWithSteer;
    [SerializeField]
    private Text highScoreWithoutSteer;
    [SerializeField]
    private Text coinsWithSteer;
    [SerializeField]
    private Text coinsWithoutSteer;

    private void Start() {
        highScoreWithSteer.text = GetHighScoreWithSteer();
        highScoreWithoutSteer.text = GetHighScoreWithoutSteer();
        coinsWithSteer.text = GetCoinsWithSteer();
        coinsWithoutSteer.text = GetCoinsWithoutSteer();
    }

    private string GetHighScoreWithSteer() {

        float hs;

        // HasKey is checked first so a missing key reads as 0; the float is then turned into text
        // with its default formatting.
        if (PlayerPrefs.HasKey("HighScoreWithSteer")) {
            hs = PlayerPrefs.GetFloat("HighScoreWithSteer");
        }
        else {
            hs = 0;
        }

        return hs + "";

    }

    private string GetHighScoreWithoutSteer() {

        float hs;

        if (PlayerPrefs.HasKey("HighScoreWithoutSteer")) {
            hs = PlayerPrefs.GetFloat("HighScoreWithoutSteer");
        }
        else {
            hs = 0;
        }

        return hs + "";

    }

    private string GetCoinsWithSteer() {

        float coins;

        // The coin totals follow the same missing-key rule, using the "TotalCoins..." keys.
        if (PlayerPrefs.HasKey("TotalCoinsWithSteer")) {
            coins = PlayerPrefs.GetFloat("TotalCoinsWithSteer");
        } else {
            coins = 0;
        }

        return coins + "";

    }

    private string GetCoinsWithoutSteer() {

        float coins;

        if (PlayerPrefs.HasKey("TotalCoinsWithoutSteer")) {
            coins = PlayerPrefs.GetFloat("TotalCoinsWithoutSteer");
        } else {
            coins = 0;
        }

        return coins + "";

    }

}
