/*
 * Fades the screen out before a scene change. PlayFadeIn plays the panel's "FadeIn" state, and the
 * animation event at the end of that clip calls LoadScene, which loads the scene that
 * LoadSceneString names.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FadePanelControl : MonoBehaviour
{
    public string LoadSceneString;

    public void PlayFadeIn()
    {
        GetComponent<Animator>().Play("FadeIn");
    }

    // Animation event
    public void LoadScene()
    {
        SceneManager.LoadScene(LoadSceneString);
    }
}
