/*
 * Tests the main menu scene. They cover the defaults at first boot and values read back from saved
 * preferences, and the car browser with its play button label. They also cover buying a car with
 * coins, the timing of panels that slide in and out, and setting toggles that save their state.
 * Saved values are written with PlayerPrefs and then loaded by Restart.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void MenuStartPlaysMusicAndShowsWhatIsSaved()
    {
        Assert.True(Playing("Music"));
        Assert.Equal(SleepTimeout.NeverSleep, UnityEngine.Screen.sleepTimeout);
        Assert.Equal("0", Text("CoinText"));
        Assert.True(PlayerPrefs.HasKey("Coins"));
        // With no saved FPSCap the frame rate is 30, and FPSCap 0 gives 120 after the restart
        // below.
        Assert.Equal(30, Application.targetFrameRate);
        Assert.Equal(3, Obj("IconPreview").GetComponentsInChildren<Image>().Length);
        Assert.Equal(Quaternion.Euler(0, 1.5f, 0), Obj("MenuCamera").transform.rotation);

        PlayerPrefs.SetInt("FPSCap", 0);
        PlayerPrefs.SetInt("SteerHelper", 0);
        PlayerPrefs.SetInt("PlayEffects", 0);
        PlayerPrefs.SetFloat("Coins", 42);
        PlayerPrefs.SetFloat("HighScoreWithSteer", 321);
        PlayerPrefs.SetFloat("TotalCoinsWithoutSteer", 12);
        Restart();
        Assert.Equal(120, Application.targetFrameRate);
        Assert.True(Obj("FPSCapOff").activeSelf && !Obj("FPSCapOn").activeSelf);
        Assert.True(Obj("SteerHelperOff").activeSelf && !Obj("SteerHelperOn").activeSelf);
        Assert.True(Obj("EffectsOff").activeSelf && !Obj("EffectsOn").activeSelf);
        Assert.Equal("42", Text("CoinText"));
        // Each saved value goes to its own text, and keys never written show "0".
        Assert.Equal(new[] { "321", "0", "0", "12" }, new[] { Text("HighScoreWithSteer"), Text("HighScoreWithoutSteer"), Text("CoinsWithSteer"), Text("CoinsWithoutSteer") });
    }

    [Fact]
    public void BrowsingShowsOneModelAndLabelsThePlayButton()
    {
        // The first car is selected at boot, so there is no previous arrow.
        Assert.False(Active("PreviousCar"));
        string screen = Run("click NextCar");
        // The next car costs 150 coins, and with 0 coins the play button is not interactable.
        Assert.Contains("PlayButtonText: \"Buy: 150\"", screen);
        Assert.Contains("PlayButton: button, not interactable", screen);
        Assert.Equal(new Color(190, 190, 190), Get<Text>("PlayButtonText").color);
        Assert.True(Playing("Button Click"));
        Assert.True(Active("car_sport_model(Clone)"));
        Assert.False(Active("car_standard_model(Clone)"));
        // The third car is priced in money and is the last one, so the next arrow hides.
        Assert.Contains("\"Buy: $4.99\"", Run("click NextCar"));
        Assert.False(Active("NextCar"));
        Assert.True(Active("car_lambo_model(Clone)") && !Active("car_sport_model(Clone)"));
        // Going back two steps reaches the owned first car, so the label is "Play" again.
        Assert.Contains("\"Play\"", Run("click PreviousCar", "click PreviousCar"));
        Assert.False(Active("PreviousCar"));
        Assert.True(Active("NextCar"));
    }

    [Fact]
    public void BuyingACarForCoinsUnlocksItForGood()
    {
        // 100 coins is below the 150 price, so clicking does nothing and takes nothing.
        PlayerPrefs.SetFloat("Coins", 100);
        Restart();
        Run("click NextCar", "click PlayButton");
        Assert.False(Active("BuyConfirmationPanel"));
        Assert.Equal(100, PlayerPrefs.GetFloat("Coins"));

        PlayerPrefs.SetFloat("Coins", 200);
        Restart();
        string screen = Run("click NextCar", "click PlayButton");
        Assert.Contains("\"Do you confirm buying this car for 150 coins?\"", screen);
        Assert.False(Active("ConfirmPurchaseButtonIAP"));
        screen = Run("wait 1", "click ConfirmPurchaseButtonRegular");
        // The regular confirm button takes the price (200 - 150 = 50) and saves car_sport as
        // owned.
        Assert.Equal(50, PlayerPrefs.GetFloat("Coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("car_sport"));
        Assert.Contains("CoinText: \"50\"", screen);
        Assert.Contains("PlayButtonText: \"Play\"", screen);
        Assert.True(Playing("Buy Car"));
        Assert.Equal("SlideOut", Get<Animator>("BuyConfirmationPanel").state);
        Assert.False(Active("ClosePurchaseButton"));

        // After playing with the sport car and restarting, it is still selected and shows both
        // arrows, since it sits between the first and last car.
        Run("click PlayButton", "wait 1");
        Restart();
        Assert.True(Active("car_sport_model(Clone)"));
        Assert.Equal("Play", Text("PlayButtonText"));
        Assert.True(Active("NextCar") && Active("PreviousCar"));
    }

    [Fact]
    public void PanelsOpenAndCloseAndTogglesSaveTheirSettings()
    {
        foreach (var (open, panel, close) in new[] { ("SettingsButton", "SettingsPanel", "CloseSettingsButton"), ("InfoButton", "InformationsPanel", "CloseInfoButton"), ("ShopButton", "IAPPanel", "CloseIAPButton") })
        {
            // A close clicked right after opening is ignored while the panel slides in. After one
            // second it works, and an open clicked right after closing is likewise ignored until a
            // second has passed.
            Run("click " + open, "click " + close);
            Assert.Equal("SlideIn", Get<Animator>(panel).state);
            Assert.True(Active(close));
            Run("wait 1", "click " + close);
            Assert.Equal("SlideOut", Get<Animator>(panel).state);
            Assert.False(Active(close));
            Run("click " + open);
            Assert.Equal("SlideOut", Get<Animator>(panel).state);
            Run("wait 1", "click " + open);
            Assert.Equal("SlideIn", Get<Animator>(panel).state);
        }

        // Clicking an On button turns its setting off, saves 0 and swaps which button shows, and
        // FPSCapOn also raises the frame rate from 30 to 120.
        Run("click FPSCapOn");
        Assert.Equal(120, Application.targetFrameRate);
        Assert.Equal(0, PlayerPrefs.GetInt("FPSCap"));
        Assert.True(Active("FPSCapOff") && !Active("FPSCapOn"));
        Run("click FPSCapOff");
        Assert.Equal(30, Application.targetFrameRate);
        Run("click SteerHelperOn");
        Assert.Equal(0, PlayerPrefs.GetInt("SteerHelper"));
        Assert.True(Active("SteerHelperOff") && !Active("SteerHelperOn"));
        Run("click EffectsOn", "click MusicOn");
        Assert.Equal(0, PlayerPrefs.GetInt("PlayEffects"));
        Assert.Equal(0, PlayerPrefs.GetInt("PlayMusic"));
        Assert.True(Active("EffectsOff") && !Active("EffectsOn") && Active("MusicOff") && !Active("MusicOn"));
    }
}
