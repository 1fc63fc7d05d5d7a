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

        float hs;

        if (PlayerPrefs.HasKey("TotalCoinsWithSteer")) {
            hs = PlayerPrefs.GetFloat("TotalCoinsWithSteer");
        } else {
            hs = 0;
        }

        return hs + "";

    }

    private string GetCoinsWithoutSteer() {

        float hs;

        if (PlayerPrefs.HasKey("TotalCoinsWithoutSteer")) {
            hs = PlayerPrefs.GetFloat("TotalCoinsWithoutSteer");
        } else {
            hs = 0;
        }

        return hs + "";

    }

}
