// The host's part: the two scenes, built from code with the objects that the scripts look up or are wired to.
// Serialized fields are set by name, as the engine's loader would; art and sound are blank placeholders.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Each public method builds one scene's objects in code and is registered by name in Game.Boot.
/// Every link the scripts need is made here through Set, so a renamed private field fails at load
/// with MissingFieldException.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Half-second SlideIn and SlideOut states without events, shared by the settings, information,
    /// shop and confirmation panels.
    /// </summary>
    static readonly (string, float, AnimationEvent[])[] Slide = { ("SlideIn", 0.5f, new AnimationEvent[0]), ("SlideOut", 0.5f, new AnimationEvent[0]) };

    public static void MainMenu()
    {
        // Only Music loops and is flagged as music; the four effects play once.
        Obj("AudioManager").AddComponent<AudioManager>().sounds = new[] { Sound("Music", true), Sound("Button Click"), Sound("Coin Pickup"), Sound("Car Hit"), Sound("Buy Car") };
        Transform ui = Obj("Canvas").transform;
        MainMenuController menu = Obj("MainMenuController").AddComponent<MainMenuController>();
        // The selector sits at (3, 0, 8), and the MenuCamera built last rotates about it.
        CarSelector selector = Obj("CarSelector", null, 3, 0, 8).AddComponent<CarSelector>();
        GameObject coinObject = Obj("CoinText", ui);
        coinObject.AddComponent<Text>();
        CoinText coinText = coinObject.AddComponent<CoinText>();
        // Set returns its target, so the purchaser is linked to the selector and the coin text in
        // one chain.
        Purchaser purchaser = Obj("Purchaser").AddComponent<Purchaser>().Set("cs", selector).Set("ct", coinText);

        // The fade panel starts inactive. Its FadeIn event at 0.5 seconds, the clip's end, calls
        // LoadScene on the panel's scripts, which loads Gameplay. The animator sends events only
        // while the panel is active in the hierarchy.
        GameObject fade = Panel("FadePanel", ui, false, ("FadeIn", 0.5f, new[] { Event(0.5f, "LoadScene") }));
        fade.AddComponent<FadePanelControl>().LoadSceneString = "Gameplay";

        Btn("SettingsButton", ui, menu.OpenSettings);
        Transform settings = Panel("SettingsPanel", ui, false, Slide).transform;
        // Close buttons start hidden. For effects and music the Off button calls the Disable
        // method, while for the FPS cap and the steer helper the On button does; the menu receives
        // each button object.
        menu.Set("settingsPanel", settings.gameObject).Set("closeSettingsButton", Hidden(Btn("CloseSettingsButton", settings, menu.CloseSettings)))
            .Set("effectsOff", Btn("EffectsOff", settings, menu.DisableEffects)).Set("effectsOn", Btn("EffectsOn", settings, menu.EnableEffects))
            .Set("musicOff", Btn("MusicOff", settings, menu.DisableMusic)).Set("musicOn", Btn("MusicOn", settings, menu.EnableMusic))
            .Set("fpsCapOn", Btn("FPSCapOn", settings, menu.DisableFPSCap)).Set("fpsCapOff", Btn("FPSCapOff", settings, menu.EnableFPSCap))
            .Set("steerHelperOn", Btn("SteerHelperOn", settings, menu.DisableSteerHelper)).Set("steerHelperOff", Btn("SteerHelperOff", settings, menu.EnableSteerHelper));

        Btn("InfoButton", ui, menu.OpenInfo);
        Transform info = Panel("InformationsPanel", ui, false, Slide).transform;
        menu.Set("informationsPanel", info.gameObject).Set("closeInfoButton", Hidden(Btn("CloseInfoButton", info, menu.CloseInfo)));
        // The high-score script lives outside the canvas, but its four labels are children of the
        // information panel, which starts inactive.
        Obj("HighScores").AddComponent<GetCurrentHighScores>().Set("highScoreWithSteer", Label("HighScoreWithSteer", info)).Set("highScoreWithoutSteer", Label("HighScoreWithoutSteer", info))
            .Set("coinsWithSteer", Label("CoinsWithSteer", info)).Set("coinsWithoutSteer", Label("CoinsWithoutSteer", info));

        Btn("ShopButton", ui, menu.OpenIAPPanel);
        Transform iap = Panel("IAPPanel", ui, false, Slide).transform;
        menu.Set("IAPPanel", iap.gameObject).Set("closeIAPButton", Hidden(Btn("CloseIAPButton", iap, menu.CloseIAPPanel)));
        // Each coin pack's button is named by its product ID, the same IDs Game.Boot registers.
        foreach (string pack in new[] { "coin200", "coin500", "coin1500" }) StoreButton(pack, iap, pack, purchaser, menu);

        Transform confirm = Panel("BuyConfirmationPanel", ui, false, Slide).transform;
        // This one close button goes both to the menu and, below, to the car selector.
        GameObject closeConfirm = Hidden(Btn("ClosePurchaseButton", confirm, menu.CloseConfirmation));
        menu.Set("purchasePanel", confirm.gameObject).Set("closePurchaseButton", closeConfirm);

        // Unlike the other panels, the error panel has no Animator, so it can only be shown or
        // hidden.
        Transform error = Obj("ErrorPanel", ui, active: false).transform;
        menu.Set("errorPanel", error.gameObject).Set("closeErrorPanelButton", Btn("CloseErrorPanelButton", error, menu.CloseErrorMessage))
            .Set("ErrorCode", Label("ErrorCode", error)).Set("ErrorDesc", Label("ErrorDesc", error)).Set("fadePanel", fade);

        GameObject play = Btn("PlayButton", ui, selector.PlayButtonClick);
        selector.Set("playButton", play.GetComponent<Button>()).Set("playButtonText", Label("PlayButtonText", play.transform))
            .Set("nextCar", Btn("NextCar", ui, selector.NextCar)).Set("previousCar", Btn("PreviousCar", ui, selector.PreviousCar))
            .Set("cars", Cars(Car("car_standard", 0, false), Car("car_sport", 150, false), Car("car_lambo", 1, true)))
            .Set("buyConfirmationPanel", confirm.gameObject).Set("buyConfirmationText", Label("BuyConfirmationText", confirm)).Set("buyConfirmationCloseButton", closeConfirm)
            .Set("ConfirmPurchaseButtonRegular", Btn("ConfirmPurchaseButtonRegular", confirm, selector.BuyCarConfirmed, menu.CloseConfirmation))
            .Set("ConfirmPurchaseButtonIAP", StoreButton("ConfirmPurchaseButtonIAP", confirm, "", purchaser, menu, menu.CloseConfirmation));

        Obj("IconPreview", ui).AddComponent<IconPreview>().icons = new[] { Art("icon_car"), Art("icon_coin"), Art("icon_trophy") };
        Obj("MenuCamera", null, 0, 2, -5).AddComponent<YCamRotator>().Set("target", selector.transform);
    }

    public static void Gameplay()
    {
        // The player starts at x 2.5, one of the four lane centres given to the car spawner below.
        GameObject player = Obj("Player", null, 2.5f, 0, 0, tag: "Player");
        player.AddComponent<Rigidbody>().mass = 800;
        // A centre of 0.75 with a height of 1.5 puts the collider's bottom at the car's origin, y
        // 0, and its top at 1.5.
        Box(player, 2, 1.5f, 4, 0.75f);
        player.AddComponent<CarController>().FWD = true;
        Wheels(player.transform);
        CarInput input = player.AddComponent<CarInput>();
        input.pid = new PID(0.5f, 0, 0.05f);
        player.AddComponent<InstantiateCarPrefab>();
        player.AddComponent<PlayerCarSpeedController>();
        player.AddComponent<SuspensionScript>();
        // RoadSpawn and ObjectCatch are children of the player, so they move with it: one trigger
        // sits 100 ahead, the other 60 behind, 40 wide and 6 tall, spanning x from -20 to 20 and
        // so all four lanes.
        RoadSpawn roadSpawn = Trigger("RoadSpawn", player.transform, 0, -0.5f, 100, 2, 1, 1).AddComponent<RoadSpawn>();
        ObjectCatch objectCatch = Trigger("ObjectCatch", player.transform, 0, 1, -60, 40, 6, 1).AddComponent<ObjectCatch>();
        // The game-over camera's target, 4 right, 2 up and 8 ahead of the car.
        Transform cameraTarget = Obj("CameraTarget", player.transform, 4, 2, 8).transform;

        GameObject controller = Obj("GameController", tag: "GameController");
        GameController game = controller.AddComponent<GameController>();
        // MoveEverythingBack gets the same RoadSpawn trigger the player carries.
        controller.AddComponent<MoveEverythingBack>().Set("roadSpawn", roadSpawn);

        // Eight road pieces 50 long at z 0, 50, up to 350, each 16 wide so x runs from -8 to 8; a
        // 1-high collider centred at -0.5 puts the driving surface at y 0.
        for (int i = 0; i < 8; i++) Box(Obj("Road" + i, null, 0, 0, 50 * i, tag: "Road"), 16, 1, 50, -0.5f);

        // The spawners follow the car's z alone, as the camera does.
        GameObject spawnCar = Obj("SpawnCar", null, 0, 0, 600);
        spawnCar.AddComponent<CameraFollow>().Set("toFollow", player.transform);
        // ObjectCatch gets the spawner's script; the spawner's lane centres are -6, -2.5, 2.5 and
        // 6.
        objectCatch.Set("spawnCarScript", spawnCar.AddComponent<SpawnCarScript>().Set("xSpawnPos", new[] { -6f, -2.5f, 2.5f, 6f }));
        // One set of wheel shape prefabs is shared by all twelve traffic cars.
        GameObject[] shapes = { Prefab("WheelShapeFrontLeft"), Prefab("WheelShapeFrontRight"), Prefab("WheelShapeRearLeft"), Prefab("WheelShapeRearRight") };
        for (int i = 0; i < 12; i++)
        {
            // Traffic cars start far behind the road, at z -1000 down to -1110, on layer 12 and
            // tagged CarAI.
            GameObject car = Obj("Traffic" + i, null, 0, 0, -1000 - 10 * i, tag: "CarAI");
            car.layer = 12;
            car.AddComponent<Rigidbody>().mass = 1000;
            Box(car, 2, 1.5f, 4, 0.75f);
            // maxSpeed goes through Set, while the public wheel fields are assigned directly
            // below.
            CarController cc = car.AddComponent<CarController>().Set("maxSpeed", 22.5f);
            (cc.FWD, cc.AiWheelShapeLeftFront, cc.AiWheelShapeRightFront, cc.AiWheelShapeLeftRear, cc.AiWheelShapeRightRear) = (true, shapes[0], shapes[1], shapes[2], shapes[3]);
            Wheels(car.transform);
            car.AddComponent<CarAI>().pid = new PID(0.5f, 0, 0.05f);
        }

        Obj("CoinManager").AddComponent<CoinManager>();
        // Ten coin triggers, unit cubes at height 1.5, start behind the road at z -500 to -545 and
        // are tagged Pickupable.
        for (int i = 0; i < 10; i++)
        {
            GameObject coin = Trigger("Coin" + i, null, 0, 1.5f, -500 - 5 * i, 1, 1, 1);
            coin.tag = "Pickupable";
            coin.AddComponent<CoinScript>();
            coin.AddComponent<CoinRotator>();
            coin.AddComponent<ObjectMover>();
        }

        // Like SpawnCar, this spawner follows the car along z, here 300 ahead and 12 to the right.
        GameObject graphics = Obj("GraphicsSpawner", null, 12, 0, 300);
        graphics.AddComponent<CameraFollow>().Set("toFollow", player.transform);
        graphics.AddComponent<GraphicsSpawner>().Set("cityNames", new[] { "Lisbon", "Porto", "Faro" });
        for (int i = 0; i < 16; i++)
        {
            // Sixteen scenery blocks at z -800 to -950; the eight even ones get a Sign child 4
            // units up with an empty TextMesh, which Show lists.
            GameObject scenery = Box(Obj("Scenery" + i, null, 12, 0, -800 - 10 * i, tag: "Graphic"), 3, 4, 3, 2);
            if (i % 2 == 0) Obj("Sign", scenery.transform, 0, 4, 0).AddComponent<TextMesh>();
        }

        // The obstacle at x -9.5 with width 2 spans -10.5 to -8.5, just off the road's left edge
        // at -8.
        GameObject obstacle = Box(Obj("Obstacle", null, -9.5f, 0, 150), 2, 2, 2, 1);
        obstacle.AddComponent<ObstacleCollision>();
        obstacle.AddComponent<ObjectMover>();

        GameObject mainCamera = Obj("MainCamera", null, 0, 5, -10, tag: "MainCamera");
        mainCamera.AddComponent<CameraFollow>().Set("toFollow", player.transform);
        GameOverCameraMove cameraMove = mainCamera.AddComponent<GameOverCameraMove>();
        (cameraMove.target, cameraMove.speed, cameraMove.cancelDistance) = (cameraTarget, 1, 0.5f);

        Transform ui = Obj("Canvas").transform;
        SceneSpecificAudioLink audioLink = Obj("AudioLink").AddComponent<SceneSpecificAudioLink>();
        // Every gameplay button built through this helper plays the click sound after its own
        // action.
        Func<string, Transform, Action, GameObject> button = (name, parent, click) => Btn(name, parent, click, audioLink.ClickSound);

        // The pause panel starts hidden and has no Animator.
        Transform pause = Obj("PausePanel", ui, active: false).transform;
        button("ResumeButton", pause, game.ResumeGame);
        button("RestartButton", pause, game.RestartGame);
        button("MenuButton", pause, () => game.GoToMenu(false));

        // BeginPanel starts active. Once its FadeOut state plays, the events send PrintEvent with
        // 3, 2 and 1 at 0.5, 1.5 and 2.5 seconds, then EndAnimationStartGame at 3.5, to every
        // script on the panel, CountdownAnimationScript among them.
        GameObject begin = Panel("BeginPanel", ui, true, ("FadeOut", 3.5f, new[] { Event(0.5f, "PrintEvent", "3"), Event(1.5f, "PrintEvent", "2"), Event(2.5f, "PrintEvent", "1"), Event(3.5f, "EndAnimationStartGame") }));
        begin.AddComponent<CountdownAnimationScript>().Set("countdownText", Label("CountdownText", begin.transform));
        button("StartButton", begin.transform, game.StartGame);

        Transform over = Panel("GameOverPanel", ui, false, ("FlyDown", 0.5f, new AnimationEvent[0])).transform;
        over.gameObject.AddComponent<GameOverPanelSteerHelper>().Set("header", Label("SteerModeHeader", over)).Set("cross", Picture("SteerModeCross", over, Art("cross")));
        GameObject highScore = Panel("HighScorePanel", over, false, ("flyDown", 0.5f, new AnimationEvent[0]));
        // Revive uses two sibling panels: the revive button is built in the not-revived one, the
        // "Revive used" label in the other.
        GameObject notRevived = Obj("HasNotRevivedPanel", over), revived = Obj("HasRevivedPanel", over);
        Label("RevivedText", revived.transform, "Revive used");
        // The achievement picture starts without a sprite, so Screen shows none for it until one
        // is set from achievement0 to achievement9.
        GameObject achievement = Picture("AchievementImage", over, null);
        achievement.AddComponent<AchievementImage>().Set("images", Enumerable.Range(0, 10).Select(i => Art("achievement" + i)).ToArray());
        button("GameOverRestartButton", over, game.RestartGame);
        button("GameOverMenuButton", over, () => game.GoToMenu(false));

        // LoadSceneString is left unset on this fade panel, unlike the menu's.
        GameObject fade = Panel("FadePanel", ui, false, ("FadeIn", 0.5f, new[] { Event(0.5f, "LoadScene") }));
        fade.AddComponent<FadePanelControl>();

        // Steering runs from -1 to 1, and each change goes first to the car input, then to the
        // wheel picture; TiltSteering sits on the same slider.
        Slider steering = SliderObject("SteeringSlider", ui, -1, 1);
        steering.gameObject.AddComponent<TiltSteering>();
        RotateWheelScript wheel = Picture("SteeringWheel", steering.transform, Art("wheel")).AddComponent<RotateWheelScript>();
        steering.onValueChanged.AddListener(input.SetAngle);
        steering.onValueChanged.AddListener(wheel.RotateWheel);
        // The helper slider's range of -8 to 8 matches the road's x range, and its value goes to
        // SetLaneXPos.
        Slider helper = SliderObject("SteerHelperSlider", ui, -8, 8);
        helper.gameObject.AddComponent<SteerGetInitialXPos>();
        helper.onValueChanged.AddListener(input.SetLaneXPos);
        Picture("SteerHelperWheel", helper.transform, Art("wheel")).AddComponent<RotateWheelScript>().Set("usingSteerHelper", true);

        // Links the controller to its panels, texts, player and sliders; the revive and pause
        // buttons are built inside this chain.
        game.Set("gameBeginPanel", begin).Set("gameOverPanel", over.gameObject).Set("gamePausePanel", pause.gameObject).Set("highScorePanel", highScore)
            .Set("reviveButton", button("ReviveButton", notRevived.transform, game.Revive).GetComponent<Button>())
            .Set("hasNotRevivedPanel", notRevived).Set("hasRevivedPanel", revived).Set("gameOverScoreText", Label("GameOverScoreText", over))
            .Set("gameOverScoreTextHighScore", Label("HighScoreText", highScore.transform)).Set("gameOverCoinsText", Label("GameOverCoinsText", over))
            .Set("pauseButton", button("PauseButton", ui, game.PauseGame)).Set("gameOverAchievementImage", achievement).Set("fadePanel", fade)
            .Set("player", player).Set("scoreText", Label("ScoreText", ui)).Set("coinText", Label("CoinText", ui))
            .Set("steeringSlider", steering.gameObject).Set("steerhelperSlider", helper.gameObject);
    }

    /// <summary>
    /// Position is local to the parent, or world when parent is null; SetActive comes last, after
    /// tag, parent and position.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, bool active = true, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        go.SetActive(active);
        return go;
    }

    /// <summary>Sets a serialized field by name, as the engine's loader does.</summary>
    static T Set<T>(this T target, string field, object value)
    {
        // The walk starts at the runtime type rather than T and climbs the base types, because a
        // private field is found only on the type that declares it; this also lets Cars set fields
        // on entries typed as object.
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null)
            {
                f.SetValue(target, value);
                return target;
            }
        }
        // A name found on no type throws, so a typo stops scene building instead of leaving a
        // field empty.
        throw new MissingFieldException(target.GetType().Name, field);
    }

    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static GameObject Prefab(string name) => Obj(name).AsPrefab();

    /// <summary>
    /// A sprite with only a name, which Screen prints as "sprite NAME".
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };

    /// <summary>
    /// The clip takes the sound's name, and the music flag sets looping as well.
    /// </summary>
    static Sound Sound(string name, bool music = false) => new Sound { name = name, clip = new AudioClip { name = name }, volume = 1, pitch = 1, loop = music, music = music };

    static AnimationEvent Event(float time, string function, string parameter = null) => new AnimationEvent { time = time, functionName = function, stringParameter = parameter };

    /// <summary>
    /// Text defaults to empty, and Screen still shows an empty label as two quotes.
    /// </summary>
    static Text Label(string name, Transform parent, string text = "")
    {
        Text t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static GameObject Picture(string name, Transform parent, Sprite sprite)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<Image>().sprite = sprite;
        return go;
    }

    /// <summary>
    /// Listeners are added in the order given.
    /// </summary>
    static GameObject Btn(string name, Transform parent, params Action[] onClick)
    {
        GameObject go = Obj(name, parent);
        Button b = go.AddComponent<Button>();
        foreach (Action a in onClick) b.onClick.AddListener(a);
        return go;
    }

    /// <summary>
    /// A Button and an IAPButton share the object: the extra clicks run through the Button, while a
    /// completed purchase goes to the purchaser and a failed one to the menu's error display.
    /// </summary>
    static GameObject StoreButton(string name, Transform parent, string productId, Purchaser purchaser, MainMenuController menu, params Action[] onClick)
    {
        GameObject go = Btn(name, parent, onClick);
        IAPButton store = go.AddComponent<IAPButton>();
        store.productId = productId;
        store.onPurchaseComplete.AddListener(purchaser.Fulfill);
        store.onPurchaseFailed.AddListener(menu.ShowErrorMessageIAP);
        return go;
    }

    /// <summary>
    /// States are only added here; none plays until a script calls Play, so Screen shows no state
    /// for a new panel.
    /// </summary>
    static GameObject Panel(string name, Transform parent, bool active, params (string state, float length, AnimationEvent[] events)[] states)
    {
        GameObject go = Obj(name, parent, active: active);
        Animator animator = go.AddComponent<Animator>();
        foreach (var s in states) animator.AddState(s.state, s.length, s.events);
        return go;
    }

    static Slider SliderObject(string name, Transform parent, float min, float max)
    {
        Slider s = Obj(name, parent).AddComponent<Slider>();
        (s.minValue, s.maxValue) = (min, max);
        return s;
    }

    /// <summary>
    /// centerY is the collider's vertical offset, so a box of height y spans from centerY - y/2 to
    /// centerY + y/2.
    /// </summary>
    static GameObject Box(GameObject go, float x, float y, float z, float centerY)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        (box.size, box.center) = (new Vector3(x, y, z), new Vector3(0, centerY, 0));
        return go;
    }

    /// <summary>
    /// Triggers are centred on their own origin.
    /// </summary>
    static GameObject Trigger(string name, Transform parent, float x, float y, float z, float sx, float sy, float sz)
    {
        GameObject go = Box(Obj(name, parent, x, y, z), sx, sy, sz, 0);
        go.GetComponent<BoxCollider>().isTrigger = true;
        return go;
    }

    /// <summary>Front and rear, left and right, with the suspension resting at half its travel.</summary>
    static void Wheels(Transform car)
    {
        // Wheels sit 1 to the left or right and 1.3 ahead or behind; their height of 0.4 equals
        // the radius, so each wheel's lowest point is at the car's y 0.
        foreach (var (name, x, z) in new[] { ("WheelFrontLeft", -1f, 1.3f), ("WheelFrontRight", 1f, 1.3f), ("WheelRearLeft", -1f, -1.3f), ("WheelRearRight", 1f, -1.3f) })
        {
            WheelCollider wheel = Obj(name, car, x, 0.4f, z).AddComponent<WheelCollider>();
            wheel.radius = 0.4f;
            wheel.suspensionSpring = new JointSpring { targetPosition = 0.5f };
        }
    }

    /// <summary>
    /// The selector shows the name_model prefab, and the playable prefab gets its own four new
    /// wheel shapes.
    /// </summary>
    static CarProperty Car(string name, float price, bool realMoney)
    {
        CarProperty car = ScriptableObject.CreateInstance<CarProperty>();
        (car.carName, car.carPrice, car.realMoney) = (name, price, realMoney);
        car.carPrefabSelector = Prefab(name + "_model");
        car.carPrefabPlayable = Prefab(name);
        car.carPrefabPlayable.AddComponent<PlayerCarGraphics>().Set("wheelShapeFrontLeft", Prefab("WheelShapeFrontLeft")).Set("wheelShapeFrontRight", Prefab("WheelShapeFrontRight"))
            .Set("wheelShapeRearLeft", Prefab("WheelShapeRearLeft")).Set("wheelShapeRearRight", Prefab("WheelShapeRearRight"));
        return car;
    }

    /// <summary>CarSelector's private Car entries, each holding its CarProperty asset.</summary>
    static Array Cars(params CarProperty[] properties)
    {
        // The entry type is private and nested, so it is found by reflection and created allowing
        // a non-public constructor; the array has that exact element type, so the selector's cars
        // field accepts it.
        Type entry = typeof(CarSelector).GetNestedType("Car", BindingFlags.NonPublic);
        Array cars = Array.CreateInstance(entry, properties.Length);
        for (int i = 0; i < properties.Length; i++) cars.SetValue(Activator.CreateInstance(entry, true).Set("carProperty", properties[i]), i);
        return cars;
    }
}
