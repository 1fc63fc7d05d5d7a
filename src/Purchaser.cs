using UnityEngine;
using UnityEngine.Purchasing;

public class Purchaser : MonoBehaviour
{
    [SerializeField]
    // needs to be assigned in inspector
    private CarSelector cs;
    [SerializeField]
    private CoinText ct;


	#region custom automated callbacks
	void BuyCar(string carName)
	{
		Debug.Log("Bought car " + carName);
	}
    #endregion

    #region Fulfill Purchase
    // here we need to link product id with whichever library item they should give to the player
    // eg if (product.definition.id == "consumable2") { fulFill logic here }
    public void Fulfill(Product product)
    {
        if (product != null)
        {
            switch (product.definition.id)
            {
                case "car_lambo":
                    CarPurchase("car_lambo");
                    break;
                case "coin200":
                    CoinPurchase(200);
                    break;
                case "coin500":
                    CoinPurchase(500);
                    break;
                case "coin1500":
                    CoinPurchase(1500);
                    break;
                default:
                    Debug.Log(string.Format("Unrecognized productId \"{0}\"", product.definition.id));
                    break;
            }
        }
    }

    private void CoinPurchase(float amount)
    {
        float coinBuffer = PlayerPrefs.GetFloat("Coins", 0.0f);
        float finalCoin = coinBuffer + amount;
        PlayerPrefs.SetFloat("Coins", finalCoin);
        ct.UpdateCoinText(finalCoin + string.Empty);
        cs.UpdatePlayButtonFunctionality();
        Debug.Log("Purchased coins: " + amount);
    }

    private void CarPurchase(string carName)
    {
        Debug.Log("Bought car: " + carName);
        PlayerPrefs.SetInt(carName, 1);
        // no cost means it bypasses coin fulfillment step since it is Free
        cs.BuyCarConfirmedIAP();
    }
    #endregion
}
