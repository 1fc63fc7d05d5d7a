/*
 * Controls one run of the gameplay scene. Awake shows the slider for the saved steering mode and
 * the start panel, resets run state and freezes time, and Update turns the player's z and the
 * count of world shifts into the score. GameOver shows the result panels, offers a revive if the
 * saved coins allow, saves the high score and coin totals, and raises GameOverEvent. Revive spends
 * coins, stores the score and coins in static fields and reloads the scene so the next run
 * continues from them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
	public delegate void GameOverDelegate();

    [SerializeField]
    private GameObject gameBeginPanel;
	private Animator gameBeginPanelAnim;
    [SerializeField]
    private GameObject gameOverPanel;
    private Animator gameOverPanelAnim;
    [SerializeField]
    private GameObject gamePausePanel;
	[SerializeField]
	private GameObject highScorePanel;
	[SerializeField]
	private Button reviveButton;
	[SerializeField]
	private GameObject hasNotRevivedPanel;
	[SerializeField]
	private GameObject hasRevivedPanel;
	[SerializeField]
	private Text gameOverScoreText;
	[SerializeField]
	private Text gameOverScoreTextHighScore;
	[SerializeField]
	private Text gameOverCoinsText;
	[SerializeField]
	private GameObject pauseButton;
	[SerializeField]
	private GameObject gameOverAchievementImage;
	[SerializeField]
	private GameObject fadePanel;
	[SerializeField]
    private GameObject player;
    [SerializeField]
    private Text scoreText;
    [SerializeField]
    private Text coinText;
	[SerializeField]
	private GameObject steeringSlider;
	[SerializeField]
	private GameObject steerhelperSlider;

	// Private variables
	private float moveDistance = 100f;
	private bool usingSteerHelper;
	public static float distanceTravelled = 0f;
    private float coins;
	/// <summary>
	/// These survive the reload that Revive triggers; Awake zeroes them only when no revive is
	/// pending, so a revived run keeps counting from them.
	/// </summary>
	public static float distanceTravelledRevive;
	public static float coinsPickedUpBeforeRevive;
	/// <summary>
	/// Incremented by MovedBack; each count stands for one moveDistance shift of the world, which
	/// Update adds back into the score.
	/// </summary>
	private float timesMovedBack;
	[SerializeField]
	private float reviveCost = 25f;
	private bool gameOver;
	/// <summary>
	/// Set by Revive and cleared at the revived run's game over or on a non-forced return to the
	/// menu, which limits a run to one revive.
	/// </summary>
	public static bool hasRevived;

	public static event GameOverDelegate GameOverEvent;

    private void Awake()
    {
		usingSteerHelper = PlayerPrefsUsingSteerHelper();
		if (usingSteerHelper)
		{
			steerhelperSlider.SetActive(true);
			steeringSlider.SetActive(false);
		} else
		{
			steeringSlider.SetActive(true);
			steerhelperSlider.SetActive(false);
		}

		gameBeginPanel.SetActive(true);
		gameBeginPanelAnim = gameBeginPanel.GetComponent<Animator>();
        gameOverPanelAnim = gameOverPanel.GetComponent<Animator>();
        gameOverPanel.SetActive(false);
		moveDistance = GetComponent<MoveEverythingBack>().GetMoveDistance();
        distanceTravelled = 0f;
		if (!hasRevived)
		{
			distanceTravelledRevive = 0f;
			coinsPickedUpBeforeRevive = 0f;
		}

		coinText.text = "" + (coins + coinsPickedUpBeforeRevive);
		// Time stays frozen until something sets timeScale back, such as
		// CountdownAnimationScript.EndAnimationStartGame.
		Time.timeScale = 0f;
    }

    private void Update()
    {
		if (gameOver)
		{
			return;
		}
		// Example: 2 shifts of 100 with the player at z 37.4 give 200 + 37 = 237; the displayed
		// score adds any distance carried over from before a revive.
		distanceTravelled = (timesMovedBack * moveDistance) + Mathf.Round(player.transform.position.z);
		scoreText.text = "" + (distanceTravelled + distanceTravelledRevive);
    }

	// Pausing & Resuming the game
    public void PauseGame()
    {
		if (gameOver)
		{
			return;
		}
		gamePausePanel.SetActive(true);
        Time.timeScale = 0f;
    }

    public void ResumeGame()
    {
        gamePausePanel.SetActive(false);
        Time.timeScale = 1f;
    }

    // Starting game
    public void StartGame()
    {
        gameBeginPanelAnim.Play("FadeOut");
        // Collisions within layer 12 stay off for the run, and GameOver turns them back on.
        Physics.IgnoreLayerCollision(12, 12, true);
    }

	// Return to menu
	public void GoToMenu(bool force)
	{
		// With force, the menu loads at once and time is restored; otherwise the revive flag is
		// cleared and the fade panel is given the scene name and started.
		if (force)
		{
			Debug.Log("Forcing menu scene");
			fadePanel.SetActive(false);
			SceneManager.LoadScene("MainMenu");
			Time.timeScale = 1;
		}
		else
		{
			hasRevived = false;
			fadePanel.SetActive(true);
			fadePanel.GetComponent<FadePanelControl>().LoadSceneString = "MainMenu";
			fadePanel.GetComponent<FadePanelControl>().PlayFadeIn();
		}
	}

	// Restart scene
	public void RestartGame()
	{
		fadePanel.SetActive(true);
		fadePanel.GetComponent<FadePanelControl>().LoadSceneString = "Gameplay";
		fadePanel.GetComponent<FadePanelControl>().PlayFadeIn();
	}

	public void GameOver()
    {
		// Both obstacles and AI cars call this on a player hit, so the flag makes every later call
		// do nothing.
		if (gameOver)
		{
			return;
		}

        gameOverPanel.SetActive(true);
        gameOverPanelAnim.Play("FlyDown");
        // Besides checking the high score, this call adds the run's coins to the total for the
        // current steering mode.
        if (GameOverUpdateHighScores())
        {
			highScorePanel.SetActive(true);
			highScorePanel.GetComponent<Animator>().Play("flyDown");
			gameOverScoreTextHighScore.text = "" + (distanceTravelled + distanceTravelledRevive);
		}
        gameOverScoreText.text = "" + (distanceTravelled + distanceTravelledRevive);


		// Revive Logic
		if (!hasRevived)
		{
			// The saved total is read before GameOverAddCoins runs below, so coins from this run
			// cannot pay for its own revive.
			hasNotRevivedPanel.SetActive(true);
			hasRevivedPanel.SetActive(false);

			// Checks if player has enough coins and enables revive button accordingly
			if (PlayerPrefs.GetFloat("Coins", 0f) >= reviveCost)
			{
				reviveButton.interactable = true;
			}
			else
			{
				reviveButton.interactable = false;
			}
		}
		else
		{
			hasRevivedPanel.SetActive(true);
			hasNotRevivedPanel.SetActive(false);
			// The revive has now been used, so the next scene's Awake drops the carried-over score
			// and coins.
			hasRevived = false;
		}


		// Coins

		gameOverCoinsText.text = "" + (coins + coinsPickedUpBeforeRevive);

		// Achievement image
		gameOverAchievementImage.GetComponent<AchievementImage>().SetImage(distanceTravelled + distanceTravelledRevive);

		// Time
		Time.timeScale = 0.75f; // slow-down effect upon game over
        gameOver = true;
        Physics.IgnoreLayerCollision(12, 12, false);
		coinText.gameObject.SetActive(false);
		scoreText.gameObject.SetActive(false);
		pauseButton.SetActive(false);
		FindObjectOfType<AudioManager>().Play("Car Hit");
		Handheld.Vibrate();
		// Adds only this segment's coins; coins from before a revive were already saved at the
		// earlier game over.
		GameOverAddCoins();
		if (GameOverEvent != null)
		{
			GameOverEvent();
		}
	}

    // Add Coin
    public void AddCoin(float amount)
    {
		if (gameOver == true)
		{
			return;
		}
		this.coins += amount;
		coinText.text = "" + (coins + coinsPickedUpBeforeRevive);
    }

	/// <summary>
	/// Relies on the revive button having been enabled only when the saved total covered
	/// reviveCost; for example, 40 saved coins and a cost of 25 leave 15. The current segment's
	/// distance and coins become the carry-over before the scene reloads.
	/// </summary>
	public void Revive()
	{
		if (hasRevived)
		{
			return;
		}
		float currentCoins = PlayerPrefs.GetFloat("Coins", 0f);
		PlayerPrefs.SetFloat("Coins", currentCoins - reviveCost);
		distanceTravelledRevive = distanceTravelled;
		coinsPickedUpBeforeRevive = coins;
		hasRevived = true;
		RestartGame();
	}

	// Adds amount of coin collected to the "Coins" variable in PlayerPrefs upon game over
	private void GameOverAddCoins()
	{
		float coinTotal;
		if (PlayerPrefs.HasKey("Coins"))
		{
			coinTotal = PlayerPrefs.GetFloat("Coins");
		} else
		{
			coinTotal = 0;
		}
		
		PlayerPrefs.SetFloat("Coins", coinTotal + coins);

	}

	// Checks if the player has a new high score and updates if applicable
	// Returns if player has got a new high score
	private bool GameOverUpdateHighScores()
	{
		string highScoreKEY;
		string coinsKEY;
		if (usingSteerHelper)
		{
			highScoreKEY = "HighScoreWithSteer";
			coinsKEY = "TotalCoinsWithSteer";
		}
		else
		{
			highScoreKEY = "HighScoreWithoutSteer";
			coinsKEY = "TotalCoinsWithoutSteer";
		}


		float highScore;
		if (PlayerPrefs.HasKey(highScoreKEY))
		{
			highScore = PlayerPrefs.GetFloat(highScoreKEY);
		}
		else
		{
			highScore = 0;
		}

		float totalCoins;
		if (PlayerPrefs.HasKey(coinsKEY))
		{
			totalCoins = PlayerPrefs.GetFloat(coinsKEY);
		}
		else
		{
			totalCoins = 0;
		}

		PlayerPrefs.SetFloat(coinsKEY, totalCoins + coins);

		// A score equal to the stored best does not count as a new high score.
		if ((distanceTravelled + distanceTravelledRevive) > highScore)
		{
			PlayerPrefs.SetFloat(highScoreKEY, (distanceTravelled + distanceTravelledRevive));
			return true;
		}
			return false;
	}

	/// <summary>
	/// Every third shift raises the player's speed cap by 0.5, so on shifts 3, 6 and 9.
	/// </summary>
	public void MovedBack()
	{
		timesMovedBack += 1;
		if (timesMovedBack % 3 == 0)
		{
			player.GetComponent<CarController>().SetRelativeSpeed(0.5f);
		}
	}

	// Getter method for if player is using SteerHelper or their steering wheel
	public bool UsingSteerHelper()
	{
		return usingSteerHelper;
	}

	// Returns whether the player prefered steering option is SteerHelper or the SteeringWheel
	bool PlayerPrefsUsingSteerHelper()
	{
		if (PlayerPrefs.HasKey("SteerHelper"))
		{
			if (PlayerPrefs.GetInt("SteerHelper") == 1)
			{
				// using steerhelper
				return true;
			} else
			{
				// using steering wheel
				return false;
			}
		} else
		{
			// by default, SteerHelper is used
			return true;
		}
	}
}
