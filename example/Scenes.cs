/*
 * Builds the Menu and Game scenes from code. Register hands the two builder methods to Host under
 * their scene names. Each builder starts with AddCommon, which adds the shared Global,
 * AudioManager and tagged main camera, and then adds its own UI tree. Small helpers do all object
 * creation: Node makes a positioned GameObject, Add and Label attach a component to a new node,
 * and Button adds a collider and a UIButtonMessage aimed at a handler object. The names given here
 * matter, because handlers switch on the clicked object's name and the Game scene finds its camera
 * and Submit button by name.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The two scenes, Menu and Game, built as Unity would load them: the objects, names, settings and
/// links that the scripts look up, with the bikes and NPC cars as Resources prefabs.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Commands.Start calls this before loading Menu, so both builders are known to Host before any
    /// scene is built.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene("Menu", BuildMenu);
        Host.RegisterScene("Game", BuildGame);
    }

    static void BuildMenu()
    {
        AddCommon();
        // Every menu dialog sits under MainUI, so BasePopupUI.parentEnabled on these dialogs
        // switches MainUI as a whole.
        Transform mainUI = Node("MainUI", UIAnchor()).transform;

        MainMenu mainMenu = Add<MainMenu>("MainMenu", mainUI);
        mainMenu.mainMenuBtns = new List<Transform>();
        // All six buttons send the default BtnOnClick to MainMenu. Only play, more, rank and
        // option go into mainMenuBtns; help and rate do not.
        foreach (string name in new[] { "play", "help", "more", "rank", "rate", "option" })
        {
            GameObject button = Button(name, mainMenu.transform, mainMenu.gameObject);
            if (name != "help" && name != "rate")
            {
                mainMenu.mainMenuBtns.Add(button.transform);
            }
        }
        // The title label joins the list last, so mainMenuBtns ends with five entries.
        mainMenu.mainMenuBtns.Add(Label("title", mainMenu.transform, "Moto Racing", 0, 300).transform);
        AutoRotateAroundPoint frame = Add<AutoRotateAroundPoint>("frame", mainMenu.transform);
        frame.rotateSpeed = 100;
        frame.squareSideLength = 200;
        frame.itemOne = Node("pieceOne", frame.transform).transform;
        // pieceOne gets a collider and pieceTwo does not, so only pieceOne can be found by a click
        // command, which needs a Collider.
        frame.itemOne.gameObject.AddComponent<BoxCollider>().size = new Vector3(20, 20, 1);
        frame.itemTwo = Node("pieceTwo", frame.transform).transform;

        HelpDlg help = Add<HelpDlg>("HelpDlg", mainUI);
        Label("content", help.transform, "Tilt the phone to steer; hold the pedals to speed up or brake; pass the cars close for combos.");
        // These two buttons call HelpDlg's OnClick instead of the default BtnOnClick.
        Button("backBtn", help.transform, help.gameObject, "OnClick");
        Button("rate", help.transform, help.gameObject, "OnClick");

        AddOptionDlg(mainUI);

        RankDlg rank = Add<RankDlg>("RankDlg", mainUI);
        // The label starts empty; RankDlg.Show fills it from LocalDB.rankList each time the dialog
        // opens.
        rank.rankLabel = Label("list", rank.transform, "");
        Button("backBtn", rank.transform, rank.gameObject);

        SelectCarDlg select = Add<SelectCarDlg>("SelectCarDlg", mainUI);
        select.motoNameLabel = Label("motoName", select.transform, "");
        select.priceLabel = Label("price", select.transform, "");
        select.goldLabel = Label("gold", select.transform, "");
        // Each button sends BtnOnClick to SelectCarDlg, which tells them apart only by these
        // names.
        Buttons(select.gameObject, "prev", "next", "buy", "start", "back");

        Buttons(Dialog<NotEnoughGoldDlg>("NotEnoughGoldDlg", mainUI, "Not enough gold. Watch an ad for free gold?"), "ok", "cancel");
        Buttons(Dialog<MessageDlg>("MessageDlg", mainUI, "Buy this bike first."), "ok");
        // ok and cancel are the two names ConfirmDlg.BtnOnClick reacts to; ExitDlg's ok saves and
        // quits.
        Buttons(Dialog<ExitDlg>("ExitDlg", mainUI, "Quit the game?"), "ok", "cancel");

        HandDlg hand = Add<HandDlg>("HandDlg", mainUI);
        Node("pointerContainer", hand.transform);
        Label("content", hand.transform, "");

        AddLoading(mainUI);
    }

    static void BuildGame()
    {
        AddCommon();
        // The camera comes from AddCommon one line up, so this lookup by name must come after that
        // call.
        GameObject mainCamera = GameObject.Find("MainCamera");
        Game game = mainCamera.AddComponent<Game>();
        // SceneCamera and speedLine are children of the main camera, so they move with it.
        game.sceneCamera = Node("SceneCamera", mainCamera.transform).transform;
        game.speedLine = Node("speedLine", mainCamera.transform).transform;
        // The skybox is a root object at (0, 50, 600), apart from the camera.
        game.skybox = Node("skybox", null, 0, 50, 600).transform;

        GameScene scene = Add<GameScene>("GameScene", null);
        scene.roadHalfSize = 5;
        scene.warnningLine = 1;
        scene.minSceneLoop = 1;
        scene.maxSceneLoop = 3;
        scene.maxSceneNum = 2;
        scene.cameraWithSceneDis = 10;
        scene.scenes = new SceneObject[4];
        for (int i = 0; i < scene.scenes.Length; i++)
        {
            scene.scenes[i] = Add<SceneObject>("road" + i, scene.transform);
            // Integer division gives idx 0, 0, 1, 1, so each idx value has two 200-long road
            // pieces.
            scene.scenes[i].idx = i / 2;
            scene.scenes[i].sceneLength = 200;
        }

        NpcCarManager npcCarManager = Add<NpcCarManager>("NpcCarManager", null);
        npcCarManager.npcCarWithPos = 100;
        npcCarManager.npcCarGenerateIntervalDis = 40;
        npcCarManager.npcCarGenerateNum = 2;
        npcCarManager.npcCarGenerateProbability = 0.7f;

        // The Game scene gets its own UIRoot/Camera/Anchor chain; the dialogs go under GameDlg and
        // GameUI goes beside it under the anchor.
        Transform anchor = UIAnchor();
        Transform gameDlg = Node("GameDlg", anchor).transform;
        AddLoading(gameDlg);

        CountDownShow countDown = Add<CountDownShow>("CountDown", gameDlg);
        countDown.nums = new List<GameObject>();
        // The sprites are added in the order 3, 2, 1, so nums[0] is the "3" sprite.
        foreach (string digit in new[] { "3", "2", "1" })
        {
            countDown.nums.Add(Add<UISprite>(digit, countDown.transform).gameObject);
        }

        OverDlg over = Add<OverDlg>("DlgOver", gameDlg);
        // BasePopupUI.Show and Hide switch this background on and off together with the dialog.
        over.background = Node("background", over.transform);
        over.panel = Node("panel", over.transform).transform;
        // The collider makes the panel a hit target for clicks.
        over.panel.gameObject.AddComponent<BoxCollider>().size = new Vector3(800, 600, 1);
        over.highScore = Node("highScore", over.panel).transform;
        foreach (string name in new[] { "HighScore", "Score", "Gold" })
        {
            Label(name, over.highScore, "0");
        }
        Label("Record", over.highScore, "New Record!");
        over.submitText = Node("submitText", over.panel).transform;
        // The name field starts with the text "Enter Name" as its value.
        over.submitText.gameObject.AddComponent<UIInput>().value = "Enter Name";
        Buttons(over.gameObject, "Menu", "Restart", "Option", "Submit", "Box");
        // transform.Find looks among direct children by exact name, so this depends on the Submit
        // button made just above.
        over.submit = over.transform.Find("Submit");

        // These button names are the four cases PauseDlg.BtnOnClick handles.
        Buttons(Add<PauseDlg>("DlgPause", gameDlg).gameObject, "Resume", "Restart", "Menu", "Option");
        // The option and watch-ad dialogs start inactive in this scene, unlike in the menu, where
        // the dialogs are left active as built.
        AddOptionDlg(gameDlg).SetActive(false);
        GameObject watchAd = Dialog<WatchAdDlg>("WatchAdDlg", gameDlg, "Watch an ad to ride on?");
        Buttons(watchAd, "ok", "cancel");
        watchAd.SetActive(false);

        GameUI gameUI = Add<GameUI>("GameUI", anchor);
        Transform ui = gameUI.transform;
        gameUI.titleTransform = Node("title", ui, 0, 300).transform;
        gameUI.timeNumLabel = Label("time", gameUI.titleTransform, "00:00.00");
        gameUI.speedNumLabel = Label("speed", gameUI.titleTransform, "0KM/H");
        gameUI.distanceNumLabel = Label("distance", gameUI.titleTransform, "0.00KM");
        gameUI.scoreNumLabel = Label("score", gameUI.titleTransform, "0");
        gameUI.brokenGlassEffect = Node("brokenGlass", ui).transform;
        gameUI.highSpeedTransform = Node("highSpeed", ui, -400, 100).transform;
        gameUI.highSpeedNumLable = Label("num", gameUI.highSpeedTransform, "0.0");
        gameUI.overtakeTransform = Label("overtake", ui, "Overtake!", 400, 100).transform;
        gameUI.comboTransform = Node("combo", ui, 400, 0).transform;
        gameUI.comboNumLabel = Label("num", gameUI.comboTransform, "0");
        gameUI.leftAddScoreTransform = Label("leftAddScore", ui, "+0", -300, 0).transform;
        gameUI.rightAddScoreTransform = Label("rightAddScore", ui, "+0", 300, 0).transform;
        gameUI.controlButton = Node("controlButton", ui).transform;
        gameUI.controlGravitySensor = Node("controlGravitySensor", ui, 0, -300).transform;
        GameGravitySensorControl left = Add<GameGravitySensorControl>("LeftGravitySensor", gameUI.controlGravitySensor);
        GameGravitySensorControl right = Add<GameGravitySensorControl>("RightGravitySensor", gameUI.controlGravitySensor);
        foreach (GameGravitySensorControl side in new[] { left, right })
        {
            // Both controls point at the same left and right pair, so either side can reach the
            // other.
            side.leftInput = left;
            side.rightInput = right;
            side.gameObject.AddComponent<GameGravityInputDevice>();
        }
        foreach (string name in new[] { "SpeedUpGravitySensor", "SpeedDownGravitySensor" })
        {
            Add<GameButtonControl>(name, gameUI.controlGravitySensor).gameObject.AddComponent<GameButtonInputDevice>();
        }
        // The pause button calls GameUI's PauseOnClick instead of the default BtnOnClick.
        gameUI.pause = Button("pause", ui, gameUI.gameObject, "PauseOnClick").transform;
    }

    /// <summary>
    /// Global with its settings, AudioManager with blank clips, the camera tagged MainCamera.
    /// </summary>
    static void AddCommon()
    {
        Global global = Add<Global>("Global", null);
        global.maxMotoTurnAngle = 30;
        global.maxGravitySensorAngle = 0.5f;
        global.motos = new List<Global.Moto>();
        string[] motoNames = { "Rookie", "Racer", "Thunder", "Phantom" };
        // Prices follow i * i * 500: 0, 500, 2000 and 4500. Speeds run from min 60 and max 120 for
        // the first bike to min 90 and max 210 for the last. The first bike's price of 0 makes
        // LocalDB.isPurchased count it as bought.
        for (int i = 0; i < motoNames.Length; i++)
        {
            global.motos.Add(new Global.Moto
            {
                name = motoNames[i], prefab = MotoPrefab("Moto" + i), price = i * i * 500,
                mass = 1, drag = 2, minSpeed = 60 + 10 * i, maxSpeed = 120 + 30 * i, acc = 30 + 5 * i
            });
        }
        global.npcCars = new List<Global.NpcCar>();
        string[] carNames = { "BlueCar", "GreenCar", "OilCar", "PikaCar", "YellowCar" };
        // The five appearance probabilities add up to 1.0.
        float[] probabilities = { 0.3f, 0.25f, 0.15f, 0.15f, 0.15f };
        for (int i = 0; i < carNames.Length; i++)
        {
            global.npcCars.Add(new Global.NpcCar
            {
                name = carNames[i], prefab = NpcCarPrefab(carNames[i]), baseSpeed = 20 + 3 * i,
                mass = 2, drag = 1, appearProbablity = probabilities[i]
            });
        }
        global.singleNpcCarNum = 3;
        global.npcCarGeneratePosX = new float[] { -3, 3 };
        global.defaultPlayerName = "Player";
        global.frameRate = 60;
        global.maxRankSize = 5;

        AudioManager audioManager = Add<AudioManager>("AudioManager", null);
        audioManager.clips = new List<AudioClip>();
        // AudioManager.FindClip matches by name, so only these four names can play; any other name
        // logs a warning and does nothing.
        foreach (string clip in new[] { Global.AU_MENU, Global.AU_CLICK, Global.AU_START, Global.AU_GAMEBG })
        {
            audioManager.clips.Add(new AudioClip(clip));
        }

        // The camera sits at (0, 3, -6) and carries the MainCamera tag as well as the name.
        GameObject mainCamera = Node("MainCamera", null, 0, 3, -6);
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
    }

    static GameObject MotoPrefab(string name)
    {
        GameObject moto = Node(name, null);
        BoxCollider box = moto.AddComponent<BoxCollider>();
        // The trigger collider reports overlaps without pushing against other colliders.
        box.isTrigger = true;
        box.size = new Vector3(1, 1.5f, 2);
        MotoControl control = moto.AddComponent<MotoControl>();
        // The dashboard chain hangs from the headstock at (0, 1, 0.8), so needle and display move
        // with it.
        control.motoHeadstock = Node("Headstock", moto.transform, 0, 1, 0.8f).transform;
        Transform dashboard = Node("Dashboard", control.motoHeadstock).transform;
        control.motoDashboardNneedle = Node("Needle", dashboard).transform;
        control.motoDashboardDisplay = Label("Display", dashboard, "0").transform;
        control.hasDashboard = true;
        control.minNeedleAngle = -120;
        control.maxNeedleAngle = 120;
        control.engineClip = new AudioClip("Engine");
        // A straight line from (0, 0) to (1, 1), so the curve returns its input unchanged between
        // 0 and 1.
        control.engineCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        control.minEngineSoundPitch = 0.6f;
        control.midEngineSoundPitch = 1;
        control.maxEngineSoundPitch = 2;
        control.runClip = new AudioClip("Run");
        control.turnClip = new AudioClip("Turn");
        control.speedUpClip = new AudioClip("SpeedUp");
        control.collisionClip = new AudioClip("Crash");
        control.highSpeed = 100;
        control.overtakeShowTime = 3;
        control.comboIntervalDistance = 5;
        control.comboIntervalTime = 3;
        // Registered under paths such as Moto/Moto0, the same form used for Car/BlueCar below.
        Host.RegisterAsset("Moto/" + name, moto);
        return moto;
    }

    static GameObject NpcCarPrefab(string name)
    {
        GameObject car = Node(name, null);
        // The layer number is looked up from the name held in Global.NPC_CAR_LAYER.
        car.layer = LayerMask.NameToLayer(Global.NPC_CAR_LAYER);
        car.AddComponent<BoxCollider>().size = new Vector3(2, 1.5f, 4);
        car.AddComponent<NpcCarControl>();
        Host.RegisterAsset("Car/" + name, car);
        return car;
    }

    static Transform UIAnchor()
    {
        // Builds a new UIRoot, Camera, Anchor chain on each call and returns the innermost Anchor.
        return Node("Anchor", Node("Camera", Node("UIRoot", null).transform).transform).transform;
    }

    static GameObject AddOptionDlg(Transform parent)
    {
        OptionDlg option = Add<OptionDlg>("OptionDlg", parent);
        Transform items = Node("ItemLayer", Node("DragPanel", option.transform).transform).transform;
        foreach (string name in new[] { "GravitySensor", "MusicVolume", "SoundVolume" })
        {
            // Each slider's change calls the OptionDlg method named after it, for example
            // OnSliderChangeMusicVolume.
            Add<UISlider>(name, items).onChange.Add(new EventDelegate(option, "OnSliderChange" + name));
        }
        Buttons(option.gameObject, "backBtn", "rate");
        // Returns the dialog so the Game scene can deactivate it right after building.
        return option.gameObject;
    }

    static void AddLoading(Transform parent)
    {
        // The slider is a child named LoadingSlider under the Loading object.
        Add<UISlider>("LoadingSlider", Add<Loading>("Loading", parent).transform);
    }

    static GameObject Dialog<T>(string name, Transform parent, string text) where T : Component
    {
        T dialog = Add<T>(name, parent);
        // Every dialog made here shows its text in a child label named content.
        Label("content", dialog.transform, text);
        return dialog.gameObject;
    }

    static GameObject Node(string name, Transform parent, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        // The parent is set first, so the local position is relative to it; with a null parent it
        // is a world position.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static T Add<T>(string name, Transform parent) where T : Component
    {
        return Node(name, parent).AddComponent<T>();
    }

    static UILabel Label(string name, Transform parent, string text, float x = 0, float y = 0)
    {
        UILabel label = Node(name, parent, x, y).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// A button that NGUI joins to its handler: its click calls target's function with itself.
    /// </summary>
    static GameObject Button(string name, Transform parent, GameObject target, string function = "BtnOnClick")
    {
        GameObject button = Node(name, parent);
        // The collider lets a click find the button; the 100 by 40 size is the same for every
        // button.
        button.AddComponent<BoxCollider>().size = new Vector3(100, 40, 1);
        UIButtonMessage message = button.AddComponent<UIButtonMessage>();
        message.target = target;
        message.functionName = function;
        return button;
    }

    static void Buttons(GameObject dialog, params string[] names)
    {
        foreach (string name in names)
        {
            // Each button's target is the dialog itself, with the default BtnOnClick.
            Button(name, dialog.transform, dialog);
        }
    }
}
