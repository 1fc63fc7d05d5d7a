/*
 * Tests store purchases made through CodelessIAPStoreListener, whose answersPaid flag decides
 * whether a purchase succeeds or is declined. A declined car purchase shows the error panel and
 * unlocks nothing, and a declined coin pack adds nothing. Paid purchases unlock the car for later
 * boots and add coins. A product id that the game does not handle is logged and adds nothing.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests : GameTest
{
    [Fact]
    public void AnUnpaidCarPurchaseShowsTheErrorAndUnlocksNothing()
    {
        // With the product removed, the price label reads "Loading price", and Restart brings the
        // catalogue back.
        CodelessIAPStoreListener.Instance.products.Remove("car_lambo");
        Assert.Contains("\"Buy: Loading price\"", Run("click NextCar", "click NextCar"));
        Restart();
        Assert.Contains("\"Buy: $4.99\"", Run("click NextCar", "click NextCar"));
        string screen = Run("click PlayButton");
        // A money-priced car confirms with its price and offers only the IAP button, bound to the
        // car's product id.
        Assert.Contains("\"Do you confirm buying this car for $4.99?\"", screen);
        Assert.False(Active("ConfirmPurchaseButtonRegular"));
        Assert.Equal("car_lambo", Get<IAPButton>("ConfirmPurchaseButtonIAP").productId);
        // A declined payment shows its code and description, leaves car_lambo unowned, and keeps
        // the buy label.
        screen = Run("wait 1", "click ConfirmPurchaseButtonIAP");
        Assert.Contains("ErrorCode: \"Purchase Failed!\"", screen);
        Assert.Contains("ErrorDesc: \"PaymentDeclined\"", screen);
        Assert.Equal(0, PlayerPrefs.GetInt("car_lambo"));
        Assert.Contains("\"Buy: $4.99\"", screen);
        Assert.DoesNotContain("ErrorPanel", Run("click CloseErrorPanelButton"));
        Assert.False(Active("ErrorCode"));
    }

    [Fact]
    public void AnUnpaidCoinPackAddsNothing()
    {
        // A declined coin pack leaves both the saved coins and the coin text at 0.
        string screen = Run("click ShopButton", "click coin500");
        Assert.Contains("ErrorCode: \"Purchase Failed!\"", screen);
        Assert.Equal(0, PlayerPrefs.GetFloat("Coins"));
        Assert.Contains("CoinText: \"0\"", screen);
    }

    [Fact]
    public void PaidPurchasesUnlockTheCarAndAddTheCoins()
    {
        CodelessIAPStoreListener.Instance.answersPaid = true;
        Run("click NextCar", "click NextCar", "click PlayButton", "wait 1");
        // A paid purchase unlocks and saves the car, which is then the one loaded into gameplay
        // after a restart.
        Assert.Contains("\"Play\"", Run("click ConfirmPurchaseButtonIAP"));
        Assert.Equal(1, PlayerPrefs.GetInt("car_lambo"));
        Assert.True(Playing("Buy Car"));
        Restart();
        Assert.Contains("\"Play\"", Run("click NextCar", "click NextCar"));
        Run("click PlayButton", "wait 1");
        Assert.Equal("car_lambo(Clone)", Obj("Player").transform.GetChild(Obj("Player").transform.childCount - 1).gameObject.name);

        Restart();
        // After restart the selection is the bought car, so PreviousCar reaches the 150-coin car,
        // which 0 coins cannot buy.
        Assert.Contains("PlayButton: button, not interactable", Run("click PreviousCar", "click ShopButton"));
        // 200 coins make the 150 price affordable, and the next two packs bring the total to 200 +
        // 500 + 1500 = 2200.
        string screen = Run("click coin200");
        Assert.Contains("PlayButton: button\n", screen);
        Assert.Contains("CoinText: \"200\"", screen);
        Assert.Contains("CoinText: \"2200\"", Run("click coin500", "click coin1500"));
        Assert.Equal(2200, PlayerPrefs.GetFloat("Coins"));

        // A product the game does not handle is logged as unrecognized and leaves the total at
        // 2200.
        CodelessIAPStoreListener.Instance.AddProduct("gift", "$0.10");
        Get<IAPButton>("coin200").productId = "gift";
        Run("click coin200");
        Assert.Contains("Log: Unrecognized productId \"gift\"", log.ToString());
        Assert.Equal(2200, PlayerPrefs.GetFloat("Coins"));
    }
}
