/*
 * Runs the main-menu car carousel. Awake reads each car's unlock flag from PlayerPrefs, keyed by
 * car name, spawns every selector model under this transform and shows only the saved or first
 * unlocked car. Next and previous buttons swap which model is visible. The play button either
 * starts the game with the chosen car or, for a locked car, opens a purchase panel paid in coins
 * or through an in-app purchase. The playable prefab is handed to the game scene through the
 * static carGraphicPrefab, which InstantiateCarPrefab reads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class CarSelector : MonoBehaviour {

    /// <summary>
    /// Static, so it survives the scene load; it is set only in PlayGameSaveThisCar.
    /// </summary>
    public static GameObject carGraphicPrefab;

    [SerializeField]
    private Button playButton;
    [SerializeField]
    private Text playButtonText;

    [SerializeField]
    private GameObject nextCar;
    [SerializeField]
    private GameObject previousCar;

    [SerializeField]
    private Car[] cars;

    [SerializeField]
    private GameObject buyConfirmationPanel;
    [SerializeField]
    private Text buyConfirmationText;
    [SerializeField]
    private GameObject buyConfirmationCloseButton;
    [SerializeField]
    private GameObject ConfirmPurchaseButtonIAP;
    [SerializeField]
    private GameObject ConfirmPurchaseButtonRegular;

    private MainMenuController mainMenuController;
    private CoinText coinText;
    /// <summary>
    /// Index into cars of the car currently shown; every button handler acts on this car.
    /// </summary>
    private int selectedCarIndex;

    private void Awake() {
        coinText = FindObjectOfType<CoinText>();
        mainMenuController = FindObjectOfType<MainMenuController>();

        for (int i = 0; i < cars.Length; i++) {
            Car c = cars[i];

            // A price of 0 counts as unlocked without a stored flag. Any other locked car has its
            // flag written as 0 so the key exists.
            if (PlayerPrefs.GetInt(c.GetCarName(), 0) == 1 || c.GetCarPrice() == 0) {
                c.CarIsUnlocked(true);
            } else {
                PlayerPrefs.SetInt(c.GetCarName(), 0);
                c.CarIsUnlocked(false);
            }

            // Each selector model is placed at this object's position and parented to it, then
            // kept in its Car so later code can toggle it.
            GameObject carInstance = Instantiate(c.GetCarGameObject());
            c.SetCarGraphic(carInstance);
            carInstance.transform.position = transform.position;
            carInstance.transform.parent = transform;


            // The sentinel string "null" means no car has been saved yet. The first unlocked car
            // that matches writes its own name back, so later cars in the loop compare against
            // that name and stay hidden. If nothing is saved, the first unlocked car becomes the
            // selection.
            string lastSavedCar = PlayerPrefs.GetString("lastSavedSelectedCar", "null");

            if(lastSavedCar == c.GetCarName() || lastSavedCar == "null") {

                if (c.IsCarUnlocked()) {
                    carInstance.SetActive(true);
                    selectedCarIndex = i;
                    PlayerPrefs.SetString("lastSavedSelectedCar", c.GetCarName());

                    // The arrow for the missing direction is hidden when the selected car sits at
                    // either end of the list.
                    if (i == 0) {
                        previousCar.SetActive(false);
                    } else if (i == cars.Length-1) {
                        nextCar.SetActive(false);
                    }
                    
                } else {
                    carInstance.SetActive(false);
                }

            }
            else {

                carInstance.SetActive(false);

            }
        }
    }

    private void Start() {
        UpdatePlayButtonFunctionality();
    }

    private void Update() {

        // The key shortcuts work only in debug builds: Space wipes all saved data and C sets the
        // coin balance to 1000.
        if (!Debug.isDebugBuild) {
            return;
        }

        if (Input.GetKeyDown(KeyCode.Space)) {
            PlayerPrefs.DeleteAll();
        }

        if (Input.GetKeyDown(KeyCode.C)) {
            PlayerPrefs.SetFloat("Coins", 1000);
        }

    }

    /// <summary>
    /// Bounds are not checked here. This must not be called at the last index, which is why the
    /// next arrow is hidden there.
    /// </summary>
    public void NextCar() {
        cars[selectedCarIndex].GetCarGraphic().SetActive(false);
        selectedCarIndex++;
        if(selectedCarIndex == cars.Length - 1) {
            nextCar.SetActive(false);
        } else {
            nextCar.SetActive(true);
        }
        cars[selectedCarIndex].GetCarGraphic().SetActive(true);
        previousCar.SetActive(true);
        UpdatePlayButtonFunctionality();
        FindObjectOfType<AudioManager>().Play("Button Click");
    }

    /// <summary>
    /// This is the mirror of NextCar; it must not be called at index 0, where the previous arrow is
    /// hidden.
    /// </summary>
    public void PreviousCar() {
        cars[selectedCarIndex].GetCarGraphic().SetActive(false);
        selectedCarIndex--;
        if (selectedCarIndex == 0) {
            previousCar.SetActive(false);
        } else {
            previousCar.SetActive(true);
        }
        cars[selectedCarIndex].GetCarGraphic().SetActive(true);
        nextCar.SetActive(true);
        UpdatePlayButtonFunctionality();
        FindObjectOfType<AudioManager>().Play("Button Click");
    }

    private void BuyCar() {

        // Real-money cars show the store's localized price and switch on the IAP confirm button.
        if (cars[selectedCarIndex].CostsRealMoney()) {

            string priceString = cars[selectedCarIndex].GetRealMoneyPrice();

            buyConfirmationPanel.SetActive(true);
            buyConfirmationCloseButton.SetActive(true);
            buyConfirmationText.text = "Do you confirm buying this car for " + priceString + "?";
            buyConfirmationPanel.GetComponent<Animator>().Play("SlideIn");

            ConfirmPurchaseButtonIAP.SetActive(true);
            ConfirmPurchaseButtonRegular.SetActive(false);
            // The in-app product id is the car name, the same id GetRealMoneyPrice uses to look up
            // the price.
            ConfirmPurchaseButtonIAP.GetComponent<IAPButton>().productId = cars[selectedCarIndex].GetCarName();


        } else {

            float coins = PlayerPrefs.GetFloat("Coins", 0);
            float carPrice = cars[selectedCarIndex].GetCarPrice();
            // The panel opens only when the player can afford the car. The button swap below runs
            // either way.
            if (coins >= carPrice) {
                buyConfirmationPanel.SetActive(true);
                buyConfirmationCloseButton.SetActive(true);
                buyConfirmationText.text = "Do you confirm buying this car for " + carPrice + " coins?";
                buyConfirmationPanel.GetComponent<Animator>().Play("SlideIn");

            }

            ConfirmPurchaseButtonIAP.SetActive(false);
            ConfirmPurchaseButtonRegular.SetActive(true);

        }
    }

    public void BuyCarConfirmed() {

        // Real-money cars are unlocked only through BuyCarConfirmedIAP, so this coin path ignores
        // them.
        if (cars[selectedCarIndex].CostsRealMoney()) {
            return;
        }


        float coins = PlayerPrefs.GetFloat("Coins", 0);
        float carPrice = cars[selectedCarIndex].GetCarPrice();
        // The balance is checked again at confirmation. For example, 1500 coins and a price of
        // 1000 store 500, set the unlock flag to 1 and show 500 on the coin text.
        if (coins >= carPrice) {

            PlayerPrefs.SetFloat("Coins", coins - carPrice);
            PlayerPrefs.SetInt(cars[selectedCarIndex].GetCarName(), 1);
            cars[selectedCarIndex].CarIsUnlocked(true);
            UpdatePlayButtonFunctionality();
            coinText.gameObject.GetComponent<Text>().text = (coins - carPrice) + "";
            FindObjectOfType<AudioManager>().Play("Buy Car");

        }
    }

    /// <summary>
    /// Unlocks and saves the car without touching coins, using the same name-keyed flag as the coin
    /// path.
    /// </summary>
    public void BuyCarConfirmedIAP() {

        PlayerPrefs.SetInt(cars[selectedCarIndex].GetCarName(), 1);
        cars[selectedCarIndex].CarIsUnlocked(true);
        UpdatePlayButtonFunctionality();
        FindObjectOfType<AudioManager>().Play("Buy Car");
    }


    public void PlayButtonClick() {

        if (cars[selectedCarIndex].IsCarUnlocked()) {
            PlayGameSaveThisCar();
            mainMenuController.PlayGame();
        }
        else {
            BuyCar();
        }
    }

    /// <summary>
    /// The play button has three states: Play for unlocked cars, the store price for real-money
    /// cars, and the coin price for coin cars.
    /// </summary>
    public void UpdatePlayButtonFunctionality() {

        if (cars[selectedCarIndex].IsCarUnlocked()) {

            playButtonText.text = "Play";
            playButtonText.color = new Color(255, 255, 255);
            playButton.interactable = true;

        } else if (cars[selectedCarIndex].CostsRealMoney()) {

            playButtonText.text = "Buy: " + cars[selectedCarIndex].GetRealMoneyPrice();
            playButtonText.color = new Color(255, 255, 255);
            playButton.interactable = true;

        } else {

            float coins = PlayerPrefs.GetFloat("Coins", 0);

            float carPrice = cars[selectedCarIndex].GetCarPrice();
            // A coin car the player cannot afford gets a grey, disabled button; the price text is
            // shown either way.
            if(coins >= carPrice) {

                playButtonText.color = new Color(255, 255, 255);
                playButton.interactable = true;

            } else {

                playButtonText.color = new Color(190, 190, 190);
                playButton.interactable = false;

            }

            playButtonText.text = "Buy: " + carPrice;

        }
    }

	private void PlayGameSaveThisCar() {

        // Saving the name makes the next Awake in the menu reselect this car.
        PlayerPrefs.SetString("lastSavedSelectedCar", cars[selectedCarIndex].GetCarName());
        carGraphicPrefab = cars[selectedCarIndex].GetPlayableCarPrefab();


    }

    /// <summary>
    /// Pairs a CarProperty asset with this session's state: the spawned selector model, the unlock
    /// flag and the cached store price.
    /// </summary>
    [System.Serializable]
    private class Car {

        [SerializeField]
        private CarProperty carProperty;

        private GameObject carGraphic;
        private bool carUnlocked;
        private string realMoneyPrice;

        public string GetRealMoneyPrice() {
            // The localized price is cached once the store returns the product. While the product
            // is missing, "Loading price" is returned without caching, so the next call tries
            // again.
            if (realMoneyPrice == null) {

                Product p = CodelessIAPStoreListener.Instance.GetProduct(GetCarName());

                if (p != null) {
                    realMoneyPrice = p.metadata.localizedPriceString;
                } else {
                    return "Loading price";
                }

                return realMoneyPrice;
            }

            return realMoneyPrice;
        }

        public void CarIsUnlocked(bool value) {
            carUnlocked = value;
        }

        public void SetCarGraphic(GameObject ob) {
            carGraphic = ob;
        }

        public GameObject GetCarGraphic() {
            return carGraphic;
        }

        public GameObject GetCarGameObject() {
            return carProperty.carPrefabSelector;
        }

        public GameObject GetPlayableCarPrefab() {
            return carProperty.carPrefabPlayable;
        }

        public CarProperty GetCarProperty() {
            return carProperty;
        }

        public bool IsCarUnlocked() {
            return carUnlocked;
        }

        public string GetCarName() {
            return carProperty.carName;
        }

        public float GetCarPrice() {
            return carProperty.carPrice;
        }

        public bool CostsRealMoney() {
            return carProperty.realMoney;
        }
    }
}
