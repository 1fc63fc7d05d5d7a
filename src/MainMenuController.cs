/*
 * Runs the main menu's panels and settings toggles through public methods. Open and close calls
 * slide the settings, info, purchase and confirm panels with their Animator, and refuse to act
 * while the panel's current state has not finished. Start reads the saved audio, steer helper and
 * FPS cap choices from AudioManager and PlayerPrefs. It then calls the same Enable or Disable
 * methods that toggle them later, so the on/off icons and the stored values always match.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class MainMenuController : MonoBehaviour
{
    /// <summary>
    /// Each flag lets the first open of its panel skip the animation-finished check; from the
    /// second open on, the check applies.
    /// </summary>
    private bool hasOpenedSettings = false;
    private bool hasOpenedInfo = false;
    private bool hasOpenedIAP = false;

    [Header("FPS Settings")]
    [SerializeField] private int FPSCapped = 30;
    [SerializeField] private int FPSUncapped = 120;

    [Space]
    [SerializeField] private GameObject fadePanel;

    [Space]
    [Header("Settings Panel")]
    [SerializeField] private GameObject settingsPanel;
    [SerializeField] private GameObject closeSettingsButton;

    [Space]
    [SerializeField] private GameObject effectsOff;
    [SerializeField] private GameObject effectsOn;

    [Space]
    [SerializeField] private GameObject musicOff;
    [SerializeField] private GameObject musicOn;

    [Space]
    [SerializeField] private GameObject fpsCapOff;
    [SerializeField] private GameObject fpsCapOn;

    [Space]
    [SerializeField] private GameObject steerHelperOn;
    [SerializeField] private GameObject steerHelperOff;

    [Space]
    [Header("In App Purchase Panel")]
    [SerializeField] private GameObject IAPPanel;
    [SerializeField] private GameObject closeIAPButton;

    [Space]
    [Header("Information/Achievements Panel")]
    [SerializeField] private GameObject informationsPanel;
    [SerializeField] private GameObject closeInfoButton;

    [Space]
    [Header("Confirm Car Purchase Panel")]
    [SerializeField] private GameObject purchasePanel;
    [SerializeField] private GameObject closePurchaseButton;

    [Space]
    [Header("Error Panel")]
    [SerializeField] private GameObject errorPanel;
    [SerializeField] private GameObject closeErrorPanelButton;

    [SerializeField] private Text ErrorCode;
    [SerializeField] private Text ErrorDesc;

    /// <summary>
    /// Found once in Awake and used by Start and the effects and music toggles, so an AudioManager
    /// must be in the scene or those calls throw.
    /// </summary>
    private AudioManager am;

    void Awake()
    {
        // Time.timeScale is global, so this resets any value left from earlier play before the
        // menu runs.
        Time.timeScale = 1f;
        am = FindObjectOfType<AudioManager>();
    }

    public void PlayGame()
    {
        // The panel is activated before its FadePanelControl is asked to play, so the fade runs on
        // a visible object.
        fadePanel.SetActive(true);
        fadePanel.GetComponent<FadePanelControl>().PlayFadeIn();
    }

    public void OpenSettings()
    {
        if (!hasOpenedSettings)
        {
            hasOpenedSettings = true;
        }
        else if (settingsPanel.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime <= 1)
        {
            return;
        }

        // Panel and close button are shown before SlideIn plays, so the Animator on the panel is
        // active when Play is called.
        settingsPanel.SetActive(true);
        closeSettingsButton.SetActive(true);

        settingsPanel.GetComponent<Animator>().Play("SlideIn");
    }

    public void CloseSettings()
    {
        // Closing has no first-use exception, so a close pressed during SlideIn is ignored until
        // that clip reaches 1.
        if (settingsPanel.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime <= 1)
        {
            return;
        }

        settingsPanel.GetComponent<Animator>().Play("SlideOut");
        // Only the close button is hidden; the panel itself stays active after SlideOut.
        closeSettingsButton.SetActive(false);
    }

    public void OpenInfo()
    {
        if (!hasOpenedInfo)
        {
            hasOpenedInfo = true;
        }
        else if (informationsPanel.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime <= 1)
        {
            return;
        }

        informationsPanel.SetActive(true);
        closeInfoButton.SetActive(true);

        informationsPanel.GetComponent<Animator>().Play("SlideIn");
    }

    public void CloseInfo()
    {
        if (informationsPanel.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime <= 1)
        {
            return;
        }

        informationsPanel.GetComponent<Animator>().Play("SlideOut");
        closeInfoButton.SetActive(false);
    }

    public void OpenIAPPanel()
    {
        if (!hasOpenedIAP)
        {
            hasOpenedIAP = true;
        }
        else if (IAPPanel.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime <= 1)
        {
            return;
        }

        IAPPanel.SetActive(true);
        closeIAPButton.SetActive(true);

        IAPPanel.GetComponent<Animator>().Play("SlideIn");
    }

    public void CloseIAPPanel()
    {
        if (IAPPanel.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime <= 1)
        {
            return;
        }

        IAPPanel.GetComponent<Animator>().Play("SlideOut");
        closeIAPButton.SetActive(false);
    }

    public void CloseConfirmation()
    {
        if (purchasePanel.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime <= 1)
        {
            return;
        }

        purchasePanel.GetComponent<Animator>().Play("SlideOut");
        closePurchaseButton.SetActive(false);
    }

    /// <summary>
    /// The error panel has no animation and is simply switched off, unlike the sliding panels.
    /// </summary>
    public void CloseErrorMessage()
    {
        errorPanel.SetActive(false);
    }

    // ERROR MESSAGE SYSTEM
    public void ShowErrorMessageIAP(Product product, PurchaseFailureReason purchaseFailureReason)
    {
        // The failure reason enum becomes its name by concatenation with an empty string, for
        // example UserCancelled.
        ShowErrorMessage("Purchase Failed!", purchaseFailureReason + string.Empty);
    }

    public void ShowErrorMessage(string errorCode, string errorDesc)
    {
        errorPanel.SetActive(true);
        ErrorCode.text = errorCode;
        ErrorDesc.text = errorDesc;
    }

    void Start()
    {
        // Keeps the device screen from dimming while the menu is up.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Each branch also writes the same state back to AudioManager or PlayerPrefs, which is
        // harmless and sets the icons.
        if (!am.IsEffectsMuted())
        {
            EnableEffects();
        }
        else
        {
            DisableEffects();
        }

        if (!am.IsMusicMuted())
        {
            EnableMusic();
        }
        else
        {
            DisableMusic();
        }

        // Default 1 means steer helper and FPS cap both start enabled when no choice has been
        // saved.
        if (PlayerPrefs.GetInt("SteerHelper", 1) == 1)
        {
            EnableSteerHelper();
        }
        else
        {
            DisableSteerHelper();
        }
        if (PlayerPrefs.GetInt("FPSCap", 1) == 1)
        {
            EnableFPSCap();
        }
        else
        {
            DisableFPSCap();
        }
    }

    public void EnableFPSCap()
    {
        fpsCapOff.SetActive(false);
        fpsCapOn.SetActive(true);
        PlayerPrefs.SetInt("FPSCap", 1);
        Application.targetFrameRate = FPSCapped;
    }

    public void DisableFPSCap()
    {
        fpsCapOff.SetActive(true);
        fpsCapOn.SetActive(false);
        PlayerPrefs.SetInt("FPSCap", 0);
        Application.targetFrameRate = FPSUncapped;
    }

    /// <summary>
    /// Unmuted effects show effectsOff and hide effectsOn, and music uses the same pairing, while
    /// FPS cap and steer helper show their On object when enabled.
    /// </summary>
    public void EnableEffects()
    {
        effectsOff.SetActive(true);
        effectsOn.SetActive(false);
        am.SetEffectsMuted(false);
    }

    public void DisableEffects()
    {
        effectsOff.SetActive(false);
        effectsOn.SetActive(true);
        am.SetEffectsMuted(true);
    }

    public void EnableMusic()
    {
        musicOff.SetActive(true);
        musicOn.SetActive(false);
        am.SetMusicMuted(false);
    }

    public void DisableMusic()
    {
        musicOff.SetActive(false);
        musicOn.SetActive(true);
        am.SetMusicMuted(true);
    }

    public void EnableSteerHelper()
    {
        steerHelperOn.SetActive(true);
        steerHelperOff.SetActive(false);
        PlayerPrefs.SetInt("SteerHelper", 1);
    }

    public void DisableSteerHelper()
    {
        steerHelperOn.SetActive(false);
        steerHelperOff.SetActive(true);
        PlayerPrefs.SetInt("SteerHelper", 0);
    }
}
