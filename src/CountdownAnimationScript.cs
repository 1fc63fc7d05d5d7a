/*
 * Animation event targets: one writes the countdown text, the other restores normal time and hides
 * the countdown object.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountdownAnimationScript : MonoBehaviour {

    [SerializeField]
    Text countdownText;

    public void PrintEvent(string s)
    {
        countdownText.text = s;
    }

    public void EndAnimationStartGame()
    {
        Time.timeScale = 1;
        gameObject.SetActive(false);
    }
}
