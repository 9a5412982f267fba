/*
 * Builds the scenes the host loads, one GameObject at a time, with components and fields wired
 * before they wake. Register binds scene names to builder methods and stores sound clips under
 * their resource paths. The first builder to run fills the static prefab fields through
 * MakePrefabs, and every later scene reuses them. Each view follows a Begin/End pair: Begin makes
 * an inactive view holding a ViewObject child, the helpers hang named buttons, texts, images and
 * dropdowns under it, and End attaches the ViewMono and activates it. Objects are looked up by
 * name, so the names here must match what the scripts and the command driver search for.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The build list (Garage, Play0, Play1) and what each scene holds: the objects and named children
/// the scripts look up, their serialized fields set before they wake. Prefabs are made once and
/// taken out of the scenes with EngineHost.MakePrefab.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// x of the four lanes, in Way order; the player's car starts at x 0, between the middle two.
    /// </summary>
    static readonly float[] lanes = { -5.25f, -1.75f, 1.75f, 5.25f };

    /// <summary>
    /// Sounds the scripts load by path: SoundManager's ResDir "Audio/" plus the name.
    /// </summary>
    static readonly string[] sounds =
    {
        "click", "music_muscle", "medium_horn_0", "medium_horn_1", "ZQ", "Collsion", "Car_Horn2", "dq", "CC"
    };

    /// <summary>
    /// Player car prefabs in the order Sedan, Coupe, Motorbike; Context hands them to GameContext.
    /// While null it also tells MakePrefabs that nothing has been built yet.
    /// </summary>
    static GameObject[] cars;
    /// <summary>
    /// Traffic prefabs that Race hands to PoolW.
    /// </summary>
    static GameObject[] traffic;
    /// <summary>
    /// Prefab written into SpawnTime's addTime field in Race.
    /// </summary>
    static GameObject addTime;

    /// <summary>
    /// Play0 and Play1 are both built by Race, so the two race scenes have the same layout.
    /// </summary>
    public static void Register()
    {
        EngineHost.RegisterScene("Garage", Garage);
        EngineHost.RegisterScene("Play0", Race);
        EngineHost.RegisterScene("Play1", Race);
        foreach (string s in sounds)
        {
            // Each sound name gets a clip from Clip under "Audio/" plus the name, e.g.
            // "Audio/click".
            EngineHost.RegisterResource("Audio/" + s, Clip(s));
        }
    }

    static void Garage()
    {
        // This must come before Context, which hands the cars array to GameContext; on the first
        // scene build that array is still null until this call fills it.
        MakePrefabs();
        Context();
        // The MainCamera tag is what Unity's Camera.main looks for.
        Root("Main Camera", typeof(Camera)).tag = "MainCamera";
        Root("SoundManager", typeof(SoundManager));

        // The Android side: one object kept across scenes, its receivers found by name.
        GameObject android = Root("LoadLevelUnDestroyLc", typeof(LoadLevelUnDestroyLc));
        Child(android.transform, "Ads", typeof(Ads));
        Child(android.transform, "AndroidRecMsg", typeof(AndroidRecMsg));
        LcAds lcAds = Child(android.transform, "LcAds", typeof(LcAds)).GetComponent<LcAds>();
        lcAds.gameImg = new Texture2D(60, 60);
        lcAds.gameClose = new Texture2D(45, 46);
        Child(android.transform, "LogsLc", typeof(LogsLc));

        // false hides the ViewObject at start; the view object itself still becomes active in End.
        Transform v = Begin("MenuView", false);
        Buttons(v, "btnPlay", "btnMore", "btnExit", "btnRate", "btnShare", "btnRank", "btnLevel", "btnSet", "btnGetFree",
            "btnGame1");
        End<MenuView>(v);

        v = Begin("CarsView", false);
        // Kept so MapView.carContatiner can point at this view's ViewObject further down.
        Transform carsViewObject = v;
        Buttons(v, "btnBack", "btnNext", "btnNextCar", "btnPreCar", "btnGetFree", "btnColor", "btnUp", "btnShare",
            "btnRank", "btnLevel", "btnSet", "btnBonus", "btnRate", "btnCoins", "btnGame3", "btnGift", "btnRemoveAds");
        Texts(v, "txtPlayerCoin", "txtPlayerTickets", "txtMaxSpeed", "txtMaxFuel", "txtBrake", "txtAcc");
        Images(v, "imgSpeed", "imgBrake", "imgFuel", "imgAcc");
        // A plain UI holder, not a button, so it stays visible until a script hides it. Set writes
        // it into CarsView's objLock field whether that field is public or not.
        GameObject carLock = Ui("objLock", v);
        Buttons(carLock.transform, "btnBuyCar");
        Texts(carLock.transform, "txtCarCoin");
        // The upgrade panel starts hidden; its four buttons match the four stat texts and gauge
        // images above.
        Transform panel = Img(v, "imgUp", false);
        Buttons(panel, "btnUpSpeed", "btnUpBrake", "btnUpFuel", "btnUpAcc");
        Texts(panel, "txtSpeedUpCoins", "txtBrakeUpCoins", "txtFuelUpCoins", "txtAccUpCoins");
        panel = Img(v, "imgColor", false);
        Color[] paints =
        {
            Color.red, Color.green, Color.blue, Color.yellow, new Color(0f, 1f, 1f), new Color(1f, 0f, 1f), Color.black,
            Color.gray, new Color(1f, 0.5f, 0f), new Color(0.5f, 0f, 1f)
        };
        // Names are one-based: paints[0] (red) goes on btnColor1 and paints[9] on btnColor10.
        for (int i = 0; i < paints.Length; i++)
        {
            Btn(panel, "btnColor" + (i + 1)).GetComponent<Image>().color = paints[i];
        }
        Buttons(panel, "btnApplyColor", "btnColorClose");
        panel = Img(v, "imgSign", false);
        // Builds a btnSign, txtSign and hidden imgGetSign for each index 0 to 3 on the sign panel.
        for (int i = 0; i < 4; i++)
        {
            Buttons(panel, "btnSign" + i);
            Texts(panel, "txtSign" + i);
            Img(panel, "imgGetSign" + i, false);
        }
        Buttons(panel, "btnSignClose");
        Bonus bonus = BonusPanel(Img(v, "imgBonus", false));
        // Added to the view object (v.parent) ahead of End, so End finds this component instead of
        // adding a second one, and the fields set here are in place before Awake.
        CarsView carsView = v.parent.gameObject.AddComponent<CarsView>();
        // CarPos hangs on the view object, not on ViewObject, so hiding ViewObject does not
        // deactivate it.
        carsView.CarPos = Child(v.parent, "CarPos").transform;
        carsView.bonus = bonus;
        Set(carsView, "objLock", carLock);
        End<CarsView>(v);

        v = Begin("MapView", false);
        Buttons(v, "btnBack", "btnGetFree");
        Texts(v, "txtPlayerCoin");
        // The map choice panel starts shown and the type panel hidden, which opens the view on map
        // selection.
        panel = Img(v, "imgScene", true);
        Buttons(panel, "btnMap0", "btnMap1", "btnNext");
        // Builds btnLocked0 and btnLocked1, each holding its own price text.
        for (int i = 0; i < 2; i++)
        {
            Texts(Btn(panel, "btnLocked" + i).transform, "txtMapPrice" + i);
        }
        Img(panel, "imgMapbg", true);
        panel = Img(v, "imgType", false);
        // All four type buttons are built, but only indexes 0 to 2 get a txtTypeScore text.
        for (int i = 0; i < 4; i++)
        {
            Button type = Btn(panel, "btnType" + i);
            if (i < 3)
            {
                Texts(type.transform, "txtTypeScore" + i);
            }
        }
        Buttons(panel, "btnPlay", "btnBack1");
        Img(panel, "imgMapbg2", true);
        MapView mapView = v.parent.gameObject.AddComponent<MapView>();
        mapView.carContatiner = carsViewObject.gameObject;
        End<MapView>(v);

        v = Begin("SetView", false);
        SetView setView = v.parent.gameObject.AddComponent<SetView>();
        // The out parameters write straight into SetView's two dropdown fields.
        Settings(Img(v, "imgSet", true), "btnClose", out setView.dropCamera, out setView.dropControl);
        End<SetView>(v);

        CommonViews(true);

        v = Begin("PopularizeView", false);
        Buttons(v, "btnClose", "btnGame3");
        End<PopularizeView>(v);

        v = Begin("ShareView", false);
        Texts(v, "txtTitle");
        Buttons(v, "btnLeft", "btnRight", "btnClose", "btnYes", "btnNo");
        End<ShareView>(v);
    }

    static void Race()
    {
        MakePrefabs();
        Context();
        Root("RealtimeReflection", typeof(ReflectionProbe), typeof(RealtimeReflection));

        // Road pieces 100 long; entering the next piece's start moves the one behind 300 ahead.
        RoadSetting roadSetting = Root("RoadSetting", typeof(RoadSetting)).GetComponent<RoadSetting>();
        // This assigns the lanes array itself, not a copy, so a script that changes roadWay also
        // changes lanes.
        roadSetting.roadWay = lanes;
        roadSetting.distance = 300;
        roadSetting.roads = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject road = Child(roadSetting.transform, "Road" + i);
            // Puts Road0 at z -50, Road1 at 50 and Road2 at 150.
            road.transform.localPosition = new Vector3(0, 0, -50 + 100 * i);
            // A thin trigger 1000 wide, so anything crossing the piece's start at any x touches
            // it.
            Trigger(road.transform, "TriggerNextRoad", typeof(TriggerNextRoad), new Vector3(1000, 10, 1), Vector3.zero);
            roadSetting.roads[i] = road;
        }

        // GameMgr keeps the score trigger on the player's car; its child returns traffic left behind.
        GameObject score = Root("TriggerScore", typeof(AudioSource), typeof(TriggerScore));
        // The TriggerScore object gets its own trigger box, 30 wide and 1 deep, on top of its
        // AudioSource.
        Trigger(score, new Vector3(30, 10, 1));
        // This child sits 30 behind the score trigger.
        Trigger(score.transform, "TriggerHideCar", typeof(TriggerHideCar), new Vector3(30, 10, 2), new Vector3(0, 0, -30));

        // GameMgr keeps the spawn parent 100 ahead of the player's car.
        GameObject spawn = Root("SpawnParent");
        // Starting position only; the comment above says GameMgr moves it afterwards.
        spawn.transform.position = new Vector3(0, 0, 100);
        for (int i = 0; i < 4; i++)
        {
            // One spawner per lane, placed at lanes[i]. The cast (Way)i assumes that Way values 0
            // to 3 follow the order of lanes.
            GameObject lane = Trigger(spawn.transform, "SpawnCar" + i, typeof(SpawnCar), new Vector3(2, 2, 6),
                new Vector3(lanes[i], 0, 0));
            lane.GetComponent<SpawnCar>().way = (Way)i;
        }
        SpawnTime spawnTime = Child(spawn.transform, "SpawnTime", typeof(SpawnTime)).GetComponent<SpawnTime>();
        // Disabled here, so its Update does not run until a script enables it.
        spawnTime.enabled = false;
        Set(spawnTime, "addTime", addTime);
        // A second hide trigger, 60 ahead of the spawn parent.
        Trigger(spawn.transform, "TriggerHideCar", typeof(TriggerHideCar), new Vector3(30, 10, 2), new Vector3(0, 0, 60));
        // Added after all its children exist, so its Awake can find them.
        spawn.AddComponent<SpawnParent>();

        // The police car's lanes: it looks ahead from each for the clearest one.
        GameObject policeRoad = Root("PoliceRoad");
        Transform[] ways = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            ways[i] = Child(policeRoad.transform, "Way" + i).transform;
            // The police lanes use the same x values as the traffic lanes, raised to y 0.5.
            ways[i].localPosition = new Vector3(lanes[i], 0.5f, 0);
        }
        GamePlay gamePlay = Root("GamePlay").AddComponent<GamePlay>();
        gamePlay.spawnParent = spawn.GetComponent<SpawnParent>();
        gamePlay.CameraFollow3 = Root("CameraFollow3").transform;
        gamePlay.roads = policeRoad.transform;
        gamePlay.roadWay = ways;

        // The countdown is not a view, so it has no ViewObject; the command driver's show lists it
        // separately.
        GameObject countdown = new GameObject("UIGameStart", typeof(RectTransform));
        UIGameStart start = countdown.AddComponent<UIGameStart>();
        start.g1 = Txt(countdown.transform, "Count3", "3").gameObject;
        start.g2 = Txt(countdown.transform, "Count2", "2").gameObject;
        start.g3 = Txt(countdown.transform, "Count1", "1").gameObject;
        // The three digits start hidden, and the UIGameStart component decides when each one
        // shows.
        start.g1.SetActive(false);
        start.g2.SetActive(false);
        start.g3.SetActive(false);

        Root("InputSystem", typeof(InputSystem));
        Root("PoolW", typeof(PoolW)).GetComponent<PoolW>().prefabs = traffic;

        // true shows the driving controls as soon as the race scene starts.
        Transform v = Begin("GameView", true);
        Buttons(v, "btnSteerLeft", "btnSteerRight", "btnFull", "btnBrakeW", "btnThrottleW", "btnBrakeG", "btnThrottleG",
            "btnThrottleA", "btnBrakeA", "btnHorn", "btnCamera", "btnPause");
        Images(v, "imgFull");
        End<GameView>(v);

        v = Begin("GameInfoView", true);
        Texts(v, "txtScore", "txtCurrentSpeed", "txtCurrentGear", "txtDis");
        // Starts hidden, holding the fixed text "+5".
        Txt(v, "txtPassScore", "+5").gameObject.SetActive(false);
        Transform panel = Img(v, "imgTime", false);
        // The time text starts at "60" inside imgTimeBg, and both sit in the hidden imgTime panel.
        Txt(Img(panel, "imgTimeBg", true), "txtTime", "60");
        Texts(Img(v, "imgHighSpeed", false), "txtHighSpeed");
        End<GameInfoView>(v);

        v = Begin("PauseView", false);
        Buttons(v, "btnResume", "btnShowQuit", "btnShowRestart", "btnShowSet", "btnRank", "btnLevel", "btnRemoveAds",
            "btnTG");
        Texts(v, "txtScore", "txtDistance", "txtMiss", "txtHightSpeed");
        Buttons(Img(v, "imgQuit", false), "btnYesQuit", "btnNoQuit");
        Buttons(Img(v, "imgRestart", false), "btnYesRestart", "btnNoRestart");
        PauseView pauseView = v.parent.gameObject.AddComponent<PauseView>();
        // Same layout as the garage settings, but the panel starts hidden and its close button is
        // btnCloseSet.
        Settings(Img(v, "imgSet", false), "btnCloseSet", out pauseView.dropCamera, out pauseView.dropControl);
        End<PauseView>(v);

        // The continue offer sits above both result panels, so it is there whichever one shows.
        v = Begin("OverView", false);
        Buttons(v, "btnFree", "btnCancel");
        // The crashed and broken panels start hidden; either can appear under the continue
        // buttons.
        Img(v, "imgCrashed", false);
        Img(v, "imgBroken", false);
        panel = Img(v, "imgOver", false);
        Texts(panel, "txtScore", "txtCoins", "txtHightScore", "txtDistance", "txtMiss", "txtHighSpeed");
        Buttons(panel, "btnRestart", "btnMenu", "btnRank", "btnLevel", "btnShare", "btnRate", "btnTG", "btnMoreCar",
            "btnRemoveAds");
        End<OverView>(v);

        CommonViews(false);
    }

    /// <summary>
    /// The views both scenes hold: tip, locked-car offer and shop.
    /// </summary>
    static void CommonViews(bool garage)
    {
        // TipView's only Text is txtMessage, so it is the text the command driver reads as the
        // tip.
        Transform v = Begin("TipView", false);
        Texts(v, "txtMessage");
        End<TipView>(v);

        v = Begin("RecoCarView", false);
        for (int i = 1; i <= 5; i++)
        {
            // Builds imgCar1 to imgCar5, all hidden at the start.
            Img(v, "imgCar" + i, false);
        }
        Texts(v, "txtPrice");
        Buttons(v, "btnUnlock", "btnWatch", "btnNext", "btnClose");
        End<RecoCarView>(v);

        v = Begin("ShopView", false);
        Buttons(v, "btnBack", "btnShowDiamond", "btnShowGift");
        Texts(v, "txtPlayerCoin");
        Transform panel = Img(v, "imgShopDiamond", true);
        for (int i = 1; i <= 8; i++)
        {
            // Builds btnShopItem1 to btnShopItem8 on the diamond panel, which starts shown.
            Btn(panel, "btnShopItem" + i);
        }
        Buttons(Img(v, "imgShopGift", false), "btnBuyGift");
        End<ShopView>(v);
    }

    static void Context()
    {
        // Deactivated before the component is added, so GameContext's Awake waits until prefabs is
        // set and then runs at SetActive(true).
        GameObject go = Root("GameContext");
        go.SetActive(false);
        go.AddComponent<GameContext>().prefabs = cars;
        go.SetActive(true);
    }

    static void Settings(Transform panel, string close, out Dropdown camera, out Dropdown control)
    {
        Texts(Btn(panel, "btnSound").transform, "txtSound");
        Texts(Btn(panel, "btnMirrors").transform, "txtMirrors");
        // Option order is the dropdown value: camera 0 Near, 1 Mid, 2 Far, 3 Front; control 0
        // Tilt, 1 Buttons, 2 Wheel. So "pick dropControl 1" selects Buttons.
        camera = Drop(panel, "dropCamera", "Near", "Mid", "Far", "Front");
        control = Drop(panel, "dropControl", "Tilt", "Buttons", "Wheel");
        Buttons(panel, close);
    }

    /// <summary>
    /// The bonus wheel: a strip of prizes sliding past the marker.
    /// </summary>
    static Bonus BonusPanel(Transform panel)
    {
        // The six prizes sit 100 apart at x -250, -150, -50, 50, 150 and 250, evenly around the
        // panel centre. The curve ac runs from 0 to 1, and ac2 runs from 0.5 to 1.
        Bonus bonus = panel.gameObject.AddComponent<Bonus>();
        bonus.btnBonusStart = Btn(panel, "btnBonusStart");
        bonus.btnBonusBack = Btn(panel, "btnBonusBack");
        bonus.imgBonus = new Image[6];
        for (int i = 0; i < bonus.imgBonus.Length; i++)
        {
            Image prize = Ui("Prize" + i, panel).AddComponent<Image>();
            prize.rectTransform.sizeDelta = new Vector2(100, 100);
            prize.rectTransform.localPosition = new Vector3(-250 + 100 * i, 0, 0);
            bonus.imgBonus[i] = prize;
        }
        bonus.check = Ui("Check", panel).AddComponent<Image>();
        bonus.ac = AnimationCurve.Linear(0, 0, 1, 1);
        bonus.ac2 = AnimationCurve.Linear(0, 0.5f, 1, 1);
        return bonus;
    }

    static void MakePrefabs()
    {
        // Prefabs are built once per run, so Garage and Race, whichever loads first, share the
        // same objects.
        if (cars != null)
        {
            return;
        }
        cars = new[] { Car("Sedan", false), Car("Coupe", false), Car("Motorbike", true) };
        traffic = new[] { Traffic("Traffic0"), Traffic("Traffic1") };
        addTime = new GameObject("AddTime", typeof(AddTime));
        addTime.tag = "AddTime";
        // The AddTime object gets a 3 by 3 by 6 trigger box before it becomes a prefab.
        Trigger(addTime, new Vector3(3, 3, 6));
        EngineHost.MakePrefab(addTime);
        // The police car is not passed through MakePrefab; it is stored as the resource
        // "PoliceCar".
        EngineHost.RegisterResource("PoliceCar", Police());
    }

    /// <summary>
    /// A player's car: the camera rig, gauges and body parts LineCarControl moves, a front trigger
    /// that tells a crash from behind, and the engine sound.
    /// </summary>
    static GameObject Car(string name, bool moto)
    {
        // Motorbikes get a 1.6 by 2.2 body with the front trigger at z 2.6. Other cars get a 2 by
        // 4.5 body with it at 3.75, just past the nose, which is at 2.25.
        GameObject car = new GameObject(name);
        car.tag = "Player";
        car.layer = 13;
        Box(car, new Vector3(moto ? 1.6f : 2, 1.5f, moto ? 2.2f : 4.5f), false);
        car.AddComponent<Rigidbody>();
        car.AddComponent<AudioListener>();
        car.AddComponent<PlayShare>().bodyMaterial = new Material();
        LineCarAudio audio = car.AddComponent<LineCarAudio>();
        audio.source = car.AddComponent<AudioSource>();
        audio.m_AudioClip = Clip("engine_" + name);
        LineCarControl control = car.AddComponent<LineCarControl>();
        control.isMoto = moto;
        control.bodyRotationSpeed = 5;
        control.pitch = 0.5f;
        control.camerZ = 0.3f;

        Transform t = car.transform;
        Child(t, "Light");
        control.Body = Child(t, "Body").transform;
        control.shadow = Child(t, "Shadow").transform;
        control.rearLight = Child(control.Body, "RearLight");
        control.flame = Child(control.Body, "Flame");
        control.flame.SetActive(false);
        control.speedPointer = Child(control.Body, "SpeedPointer").transform;
        control.gearPointer = Child(control.Body, "GearPointer").transform;
        // Set is used for hand, steeringWheel and wheelMesh, which may be non-public, and finds
        // them on LineCarControl or any base type.
        Set(control, "hand", Child(control.Body, "Hand"));
        Set(control, "steeringWheel", Child(control.Body, "SteeringWheel").transform);
        Transform[] wheels = new Transform[4];
        string[] wheelNames = { "WheelFL", "WheelFR", "WheelRL", "WheelRR" };
        for (int i = 0; i < 4; i++)
        {
            wheels[i] = Child(control.Body, wheelNames[i]).transform;
        }
        Set(control, "wheelMesh", wheels);
        // RL and RR rely on wheelNames' order: index 2 is WheelRL and index 3 is WheelRR.
        control.RL = wheels[2];
        control.RR = wheels[3];
        control.cameraFollow1 = Child(t, "CameraFollow1").transform;
        // Three camera points: 6 behind and 2.2 up, 9 behind and 3.5 up, and one at 1.2 up just
        // ahead of the centre.
        control.cameraFollow1.localPosition = new Vector3(0, 2.2f, -6);
        control.cameraFollow2 = Child(t, "CameraFollow2").transform;
        control.cameraFollow2.localPosition = new Vector3(0, 3.5f, -9);
        control.cameraFollow3 = Child(t, "CameraFollow3").transform;
        control.cameraFollow3.localPosition = new Vector3(0, 1.2f, 0.3f);
        control.cameraContnier = Child(t, "CameraContnier").transform;
        control.cameraTransform = Child(control.cameraContnier, "CameraTransform").transform;
        // Each car carries its own MainCamera-tagged camera under the camera container.
        Child(control.cameraTransform, "Main Camera", typeof(Camera)).tag = "MainCamera";
        control.backCamera = Child(t, "BackCamera", typeof(Camera));
        Trigger(t, "FrontTrigger", typeof(TriggerStarFont), new Vector3(2, 1.5f, 3), new Vector3(0, 0, moto ? 2.6f : 3.75f));
        return EngineHost.MakePrefab(car);
    }

    /// <summary>
    /// A traffic car, on the layer the rays look for, with its slow-down trigger ahead and its
    /// speed-up trigger behind.
    /// </summary>
    static GameObject Traffic(string name)
    {
        // Front and speed triggers are each 4 deep, centred at z 4.5 and -4.5, so they start just
        // past the 4.5 long body's ends at ±2.25.
        GameObject car = new GameObject(name);
        car.tag = "AI";
        car.layer = 10;
        Box(car, new Vector3(2, 1.5f, 4.5f), false);
        car.AddComponent<Rigidbody>();
        car.AddComponent<CarAI>();
        Trigger(car.transform, "FrontTrigger", typeof(AIFrontTrigger), new Vector3(1.8f, 1.5f, 4), new Vector3(0, 0, 4.5f));
        Trigger(car.transform, "SpeedTrigger", typeof(AISpeedTtigger), new Vector3(1.8f, 1.5f, 4), new Vector3(0, 0, -4.5f));
        return EngineHost.MakePrefab(car);
    }

    static GameObject Police()
    {
        GameObject car = new GameObject("PoliceCar");
        Box(car, new Vector3(2, 1.5f, 4.5f), false);
        car.AddComponent<Rigidbody>();
        AudioSource siren = car.AddComponent<AudioSource>();
        siren.clip = Clip("siren");
        siren.loop = true;
        PoliceCar police = car.AddComponent<PoliceCar>();
        police.audio = siren;
        police.angle = 15;
        police.angleSpeed = 5;
        // The wheels and both lights hang under Body, so moving or turning Body carries them.
        police.body = Child(car.transform, "Body").transform;
        police.Wheel1 = Child(police.body, "Wheel1").transform;
        police.Wheel2 = Child(police.body, "Wheel2").transform;
        police.BlueLight = Child(police.body, "BlueLight").transform;
        police.RedLight = Child(police.body, "RedLight").transform;
        return car;
    }

    /// <summary>
    /// Makes a one-second mono clip: 44100 samples at 44100 Hz, not streamed.
    /// </summary>
    static AudioClip Clip(string name) => AudioClip.Create(name, 44100, 1, 44100, false);

    static GameObject Root(string name, params Type[] components) => new GameObject(name, components);

    static GameObject Child(Transform parent, string name, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        // false keeps local values, so the child starts at its parent's origin, not at the world
        // origin.
        go.transform.SetParent(parent, false);
        return go;
    }

    static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        // Raising the centre by half the height puts the box's base on the object's origin. For
        // height 1.5 the centre is at 0.75, so the box spans y 0 to 1.5.
        box.center = new Vector3(0, size.y * 0.5f, 0);
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    static GameObject Trigger(GameObject go, Vector3 size)
    {
        Box(go, size, true);
        return go;
    }

    static GameObject Trigger(Transform parent, string name, Type component, Vector3 size, Vector3 position)
    {
        // The component is added when the object is created, and the trigger box and local
        // position are set afterwards.
        GameObject go = Trigger(Child(parent, name, component), size);
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>
    /// A view object, inactive until End: the view's components are added to it and their fields
    /// set before Awake. Returns its ViewObject child, shown or hidden at the start.
    /// </summary>
    static Transform Begin(string name, bool shown)
    {
        // The view starts inactive, so no component on it or under it wakes before End activates
        // it.
        GameObject view = new GameObject(name, typeof(RectTransform));
        view.SetActive(false);
        GameObject viewObject = Ui("ViewObject", view.transform);
        // Only the ViewObject's own flag is set here; it has no effect until the inactive parent
        // is activated.
        viewObject.SetActive(shown);
        return viewObject.transform;
    }

    static void End<T>(Transform viewObject) where T : ViewMono
    {
        GameObject view = viewObject.parent.gameObject;
        // Reuses a component added earlier, as CarsView, MapView, SetView and PauseView are, so
        // the fields set on it are kept.
        T component = view.GetComponent<T>() ?? view.AddComponent<T>();
        // Done before activation, so the view's Awake already has its ViewObject.
        Set(component, "ViewObject", viewObject.gameObject);
        // Activating the view runs Awake on the view's components and on any active children.
        view.SetActive(true);
    }

    static GameObject Ui(string name, Transform parent)
    {
        // Every UI piece gets a RectTransform, the transform UI layout uses.
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return go;
    }

    static Button Btn(Transform parent, string name)
    {
        GameObject go = Ui(name, parent);
        go.AddComponent<Image>();
        // The Image is added first so the button has a graphic to show.
        return go.AddComponent<Button>();
    }

    static void Buttons(Transform parent, params string[] names)
    {
        foreach (string name in names)
        {
            Btn(parent, name);
        }
    }

    static Text Txt(Transform parent, string name, string text)
    {
        Text t = Ui(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static void Texts(Transform parent, params string[] names)
    {
        foreach (string name in names)
        {
            Txt(parent, name, "");
        }
    }

    static Transform Img(Transform parent, string name, bool active)
    {
        GameObject go = Ui(name, parent);
        go.AddComponent<Image>();
        // The Image is added before the flag is set, so even a hidden image keeps its component.
        go.SetActive(active);
        return go.transform;
    }

    static void Images(Transform parent, params string[] names)
    {
        foreach (string name in names)
        {
            Img(parent, name, true);
        }
    }

    static Dropdown Drop(Transform parent, string name, params string[] options)
    {
        Dropdown drop = Ui(name, parent).AddComponent<Dropdown>();
        foreach (string o in options)
        {
            // Options are added in argument order, and a dropdown value picks by that index.
            drop.options.Add(new Dropdown.OptionData(o));
        }
        return drop;
    }

    /// <summary>
    /// Sets a serialized field, public or not, declared on the object's type or a base type.
    /// </summary>
    static void Set(object target, string field, object value)
    {
        // DeclaredOnly with a walk up the base types reaches private fields declared on a base
        // type, which a single GetField on the derived type does not return. ViewObject, for
        // example, is found on ViewMono when walking up from CarsView.
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                | BindingFlags.DeclaredOnly);
            if (f != null)
            {
                f.SetValue(target, value);
                return;
            }
        }
        // Reached only when no type in the chain declares the field, so a misspelled field name
        // fails at build time instead of leaving the field unset.
        throw new MissingFieldException(target.GetType().Name, field);
    }
}
