/*
 * Forwards button clicks to the AudioManager singleton, which is fetched once in Start.
 */
using UnityEngine;

public class SceneSpecificAudioLink : MonoBehaviour
{
    private AudioManager am;

    private void Start()
    {
        this.am = AudioManager.instance;
    }

    public void ClickSound()
    {
        this.am.PlayButtonClickSound();
    }
}
