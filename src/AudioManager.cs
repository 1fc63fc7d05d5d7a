/*
 * Keeps one AudioManager alive across scenes, gives every Sound its own AudioSource, plays sounds
 * by name, and mutes or unmutes the music and effect groups. The mute flags live in PlayerPrefs
 * under "PlayMusic" and "PlayEffects". SetMusicMuted and SetEffectsMuted write the flag first, and
 * the group helpers then read it back to set each source's mute state. Other scripts reach it
 * through FindObjectOfType or the static instance.
 */
using System;
using UnityEngine;

public class AudioManager : MonoBehaviour {

    /// <summary>
    /// Set by the first AudioManager to wake; any later copy destroys itself in Awake.
    /// </summary>
    public static AudioManager instance;

    public Sound[] sounds;

    private bool GetState(string key) {
        bool isMuted;
        if (PlayerPrefs.GetInt(key) == 0) {
            isMuted = false;
        } else {
            isMuted = true;
        }
        return isMuted;
    }

    /// <summary>
    /// Pressing P in any scene saves a screenshot, since this object survives scene loads.
    /// </summary>
    private void Update() {
        if (Input.GetKeyDown(KeyCode.P)) {
            ScreenCapture.CaptureScreenshot("Screenshot.png");
            Debug.Log("Taking a screenshot!");
        }
    }

    private void Awake() {

        if(instance == null) {
            instance = this;
        }
        else {
            // A duplicate is destroyed and returns before creating AudioSources, so the sounds are
            // set up only on the surviving instance.
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);

        // Each Sound gets its own AudioSource on this object, with clip, volume, pitch and loop
        // set from it. Play depends on source being assigned here.
        foreach(Sound s in sounds) {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
            s.source.loop = s.loop;
        }
    }

    private void Start() {
            Play("Music");
    }

    public void Play(string name) {
        // Array.Find returns the first Sound whose name matches exactly. A missing name only logs
        // a warning.
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if(s == null) {
            Debug.LogWarning("Sound: " + name + " not found!");
            return;
        }
        s.source.Play();
    }

    private void MuteMusic() {

        Sound[] musicSounds = (Array.FindAll(sounds, sound => sound.music == true));
        MuteThisSoundArray(musicSounds, true, false);

    }

    private void MuteEffects() {

        Sound[] effectSounds = (Array.FindAll(sounds, sound => sound.music == false));
        MuteThisSoundArray(effectSounds, false, false);

    }

    private void UnmuteMusic() {

        Sound[] musicSounds = Array.FindAll(sounds, sound => sound.music);
        MuteThisSoundArray(musicSounds, true, true);

    }

    private void UnmuteEffects() {

        Sound[] effectSounds = Array.FindAll(sounds, sound => !sound.music);
        MuteThisSoundArray(effectSounds, false, true);
    }

    private void MuteThisSoundArray(Sound[] sa, bool music, bool turnOn) {

        // An empty group only logs a warning and changes nothing.
        if(sa.Length == 0) {
            Debug.LogWarning("Nothing to be muted/unmuted!");
            return;
        }

        // The mute state comes from the group's stored flag. When IsMusicMuted or IsEffectsMuted
        // reports true, every source in the group is unmuted; otherwise every source is muted.
        if (music) {
            if (IsMusicMuted()) {
                foreach (Sound s in sa) {
                    s.source.mute = false;
                }
            } else {
                foreach (Sound s in sa) {
                    s.source.mute = true;
                }
            }
        } else {
            if (IsEffectsMuted()) {
                foreach (Sound s in sa) {
                    s.source.mute = false;
                }
            } else {
                foreach (Sound s in sa) {
                    s.source.mute = true;
                }
            }
        }

    }

    public bool IsMusicMuted() {
        // Returns true when "PlayMusic" holds any nonzero value; with no stored key, the default
        // of 1 makes it true.
        if(PlayerPrefs.GetInt("PlayMusic", 1) != 0) {
            return true;
        }
        return false;
    }

    public bool IsEffectsMuted() {
        // Uses the same rule as IsMusicMuted, applied to "PlayEffects".
        if(PlayerPrefs.GetInt("PlayEffects", 1) != 0) {
            return true;
        }
        return false;
    }


    public void SetMusicMuted(bool value) {

        int mute;
        if (value) {
            mute = 1;
        } else {
            mute = 0;
        }

        // Stored before the helper call because MuteThisSoundArray reads this key back to choose
        // the mute state.
        PlayerPrefs.SetInt("PlayMusic", mute);

        if (value) {
            MuteMusic();
        }
        else {
            UnmuteMusic();
        }

    }

    public void SetEffectsMuted(bool value) {

        int mute;
        if (value) {
            mute = 1;
        } else {
            mute = 0;
        }

        // As in SetMusicMuted, the flag must be written before the effect helpers read it.
        PlayerPrefs.SetInt("PlayEffects", mute);

        if (value) {
            MuteEffects();
        } else {
            UnmuteEffects();
        }
    }

    public void PlayButtonClickSound() {
        Play("Button Click");
    }

}
