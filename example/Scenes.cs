/*
 * Registers factories that build in code the prefabs and scenes the scripts load by name. Register
 * maps each Resources path and scene name to a builder, and later Resources.Load and
 * SceneManager.LoadScene calls run those builders. Program calls Register before it loads the
 * first scene. The helpers Node, Add, Label, Sliced, Button and Panel create child objects at
 * their parent's local origin, so each builder reads as a tree. The one piece of shared state is
 * carIDs: it names the car prefabs and is also handed to CommonScript, so car index, model id and
 * tier stay aligned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.SceneUtils;

/// <summary>
/// Builds in code what the editor's scenes and prefabs would hold: the objects, components and
/// inspector values that each script looks up.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Model ids by car index. The index plus one is the car's tier, and the same array becomes
    /// CommonScript.carIDs, so car index 2 loads prefab Cars/Car3.
    /// </summary>
    static readonly int[] carIDs = { 1, 2, 3, 4, 5 };

    public static void Register()
    {
        for (int i = 0; i < carIDs.Length; i++)
        {
            // Copied into a loop-local variable so each lambda captures its own tier. Capturing i
            // would leave every factory seeing i == 5 after the loop, which is tier 6.
            int tier = i + 1;
            // The path uses the id, not the tier. Index 2 registers Cars/Car3, which builds a tier
            // 3 model.
            Resources.RegisterPrefab("Cars/Car" + carIDs[i], () => CarModel(tier));
        }
        // The wheel shape given to RearWheelDrive in DefaultCar: an empty object with one child
        // named rim.
        Resources.RegisterPrefab("Cars/Wheel", () =>
        {
            GameObject wheel = new GameObject("Wheel");
            Node(wheel.transform, "rim");
            return wheel;
        });
        // Passed as a method group, so the car is built when it is loaded rather than now.
        Resources.RegisterPrefab("Cars/DefaultCar", DefaultCar);
        Resources.RegisterPrefab("UI/ColorItem", ColorItemPrefab);
        Resources.RegisterPrefab("UI/MenuUI", MenuUI);
        SceneManager.Register("loading", Loading);
        SceneManager.Register("game", Garage);
        SceneManager.Register("race", Race);
    }

    /// <summary>
    /// Creates an empty child at the parent's local origin. A null parent leaves it at the scene
    /// root, which Race uses for the spawn points. Passing active as false creates it hidden.
    /// </summary>
    static GameObject Node(Transform parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        // The parent is set before the position is zeroed, so the zero is relative to the parent
        // and not to world space.
        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Creates the named child and returns the new T component on it. Most of the builders below
    /// are made from this.
    /// </summary>
    static T Add<T>(Transform parent, string name, bool active = true) where T : Component
    {
        return Node(parent, name, active).AddComponent<T>();
    }

    /// <summary>
    /// A text child. With a stringID it gets a SetLocalizedText with that key and case. With null
    /// the text stays unset here, as for the money, price and result value labels.
    /// </summary>
    static tk2dTextMesh Label(Transform parent, string name, string stringID = null, CASE_TYPE caseType = CASE_TYPE.UPPER_FIRST)
    {
        tk2dTextMesh text = Add<tk2dTextMesh>(parent, name);
        if (stringID != null)
        {
            SetLocalizedText localized = text.gameObject.AddComponent<SetLocalizedText>();
            localized.StringID = stringID;
            localized.caseType = caseType;
        }
        return text;
    }

    /// <summary>
    /// The width is a parameter and the height is fixed at 40, so a default Sliced call gives a 100
    /// by 40 sprite.
    /// </summary>
    static tk2dSlicedSprite Sliced(Transform parent, string name, string sprite, float width = 100, bool active = true)
    {
        tk2dSlicedSprite s = Add<tk2dSlicedSprite>(parent, name, active);
        s.SetSprite(sprite);
        s.dimensions = new Vector2(width, 40);
        return s;
    }

    // A button graphic with a label, as the garage's tk2d buttons are laid out.
    static Transform Button(Transform parent, string name, string stringID, bool active = true)
    {
        // The structure is a node, its ButtonGraphic sprite, and a Text label under that. A null
        // stringID leaves the label unlocalized, as for the settings toggles and the nitro button.
        Transform button = Node(parent, name, active).transform;
        Label(Sliced(button, "ButtonGraphic", "btn_tabs").transform, "Text", stringID);
        return button;
    }

    /// <summary>
    /// Panels carry AnimatedUI, so enabling one scales it in. They start hidden unless active is
    /// true, which MenuButtons, SettingsBtn and RaceButton pass.
    /// </summary>
    static Transform Panel(Transform parent, string name, bool active = false)
    {
        return Add<AnimatedUI>(parent, name, active).transform;
    }

    // ---------------------------------------------------------------- prefabs

    static GameObject CarModel(int tier)
    {
        // tier - 1 indexes carIDs, so the object's name matches the path it was registered under.
        GameObject car = new GameObject("Car" + carIDs[tier - 1]);
        CarSetup setup = car.AddComponent<CarSetup>();
        setup.tier = tier;
        // The price doubles with each tier. Tier 1 costs 10000, tier 3 costs 10000 << 2 = 40000,
        // and tier 5 costs 160000.
        setup.price = 10000 << (tier - 1);
        // The default paint is the glossy colour at the car's index, so tier 5 uses index 4, the
        // last of the five glossy colours.
        setup.defaultColorID = tier - 1;
        // Stats change linearly with tier. Tier 1 has torque 2250, mass 1500, shifting delay 0.5
        // and grip 1.4; tier 5 has 3250, 1100, 0.3 and 1.8. These are the base values that
        // GetStatValue scales by upgrade level.
        setup._maxEngineTorque = 2000 + 250 * tier;
        setup._mass = 1600 - 100 * tier;
        setup._shiftingDelay = 0.55f - 0.05f * tier;
        setup._grip = 1.3f + 0.1f * tier;
        // MyCarController.SetColor tints the first MeshRenderer found under the model, which is
        // this body node.
        Node(car.transform, "body").AddComponent<MeshRenderer>();
        return car;
    }

    static GameObject DefaultCar()
    {
        // The shared chassis that Game.SpawnCar instantiates. MyCarController.LoadCarModel parents
        // a Cars/CarN model under it and enables Engine and RearWheelDrive only for a race.
        GameObject car = new GameObject("DefaultCar");
        car.AddComponent<MyCarController>();
        car.AddComponent<Rigidbody>().mass = 1500;
        Engine engine = car.AddComponent<Engine>();
        engine.mass = 1500;
        engine.gearRatio = new List<float> { 3.5f, 2.2f, 1.6f, 1.25f, 1f };
        RearWheelDrive drive = car.AddComponent<RearWheelDrive>();
        // Loaded through the Cars/Wheel factory registered in Register.
        drive.wheelShape = Resources.Load("Cars/Wheel", typeof(GameObject)) as GameObject;
        // Each name encodes axle and side. Digit 0 is the front axle at z 1.3 and 1 the rear at
        // -1.3; l puts the wheel at x -0.8 and r at 0.8. So a1r sits at (0.8, 0.3, -1.3).
        foreach (string wheel in new[] { "a0l", "a0r", "a1l", "a1r" })
        {
            WheelCollider collider = Add<WheelCollider>(car.transform, wheel);
            collider.transform.localPosition = new Vector3(wheel[2] == 'l' ? -0.8f : 0.8f, 0.3f, wheel[1] == '0' ? 1.3f : -1.3f);
        }
        Transform shadow = Node(car.transform, "shadow").transform;
        shadow.gameObject.AddComponent<tk2dSlicedSprite>().SetSprite("shadow");
        shadow.gameObject.AddComponent<CarShadow>();
        return car;
    }

    static GameObject ColorItemPrefab()
    {
        GameObject go = new GameObject("ColorItem");
        ColorItem item = go.AddComponent<ColorItem>();
        // Fills the fields ColorItem reads: a 60-wide button background and two colour sprites.
        // The garage's PaintController receives this prefab as colorItem.
        item.btnSprite = Sliced(go.transform, "btn", "btn_tabs", 60);
        item.colorSprite = Add<tk2dSprite>(go.transform, "color");
        item.colorSprite.SetSprite("color");
        item.colorSprite2 = Add<tk2dSprite>(go.transform, "color2");
        item.colorSprite2.SetSprite("color2");
        return go;
    }

    static GameObject MenuUI()
    {
        GameObject menu = new GameObject("MenuUI");
        // This is the object MenuSceneLoader receives as menuUI in the race scene. It holds the
        // pause panel and a level reset.
        menu.AddComponent<SceneAndURLLoader>();
        Add<PauseMenu>(menu.transform, "PauseMenu");
        Add<LevelReset>(menu.transform, "LevelReset");
        return menu;
    }

    // ---------------------------------------------------------------- loading

    static void Loading()
    {
        // Holds the data that CommonScript reads in Awake and LoadData: car ids, palettes,
        // opponent names, career config and the two audio sources.
        GameObject common = new GameObject("CommonScript");
        CommonScript cs = common.AddComponent<CommonScript>();
        // Shares the array, so CommonScript's carData entries line up by index with the prefab
        // ids.
        cs.carIDs = carIDs;
        // Five glossy colours, one default for each car tier through defaultColorID. The satin and
        // neon palettes have three colours each.
        cs.glossyColors = new[] { new Color(0.8f, 0.1f, 0.1f), new Color(0.1f, 0.3f, 0.8f), new Color(0.95f, 0.95f, 0.95f), new Color(0.1f, 0.1f, 0.1f), new Color(0.95f, 0.75f, 0.1f) };
        cs.satinColors = new[] { new Color(0.4f, 0.4f, 0.45f), new Color(0.2f, 0.35f, 0.2f), new Color(0.5f, 0.1f, 0.3f) };
        cs.neonColors = new[] { new Color(0.2f, 1f, 0.2f), new Color(1f, 0.2f, 0.8f), new Color(0.1f, 0.9f, 1f) };
        // Each polarized paint is a two-key gradient from keys[i, 0] at time 0 to keys[i, 1] at
        // time 1. SetColor paints the car with the first key's colour.
        cs.polarizedColors = new Gradient[3];
        Color[,] keys = { { new Color(0.5f, 0f, 0.8f), new Color(0f, 0.8f, 0.6f) }, { new Color(0.9f, 0.4f, 0f), new Color(0.6f, 0f, 0.2f) }, { new Color(0f, 0.3f, 0.9f), new Color(0.9f, 0.9f, 0.2f) } };
        for (int i = 0; i < 3; i++)
        {
            cs.polarizedColors[i] = new Gradient();
            cs.polarizedColors[i].colorKeys = new[] { new GradientColorKey(keys[i, 0], 0), new GradientColorKey(keys[i, 1], 1) };
        }
        // Twenty-five names split on commas, which matches five career sets with five enemy slots
        // each.
        cs.enemyName = "Rex,Mia,Duke,Lola,Vince,Tara,Bo,Nina,Sly,Zed,Ivy,Max,Kat,Axel,Rosa,Jet,Vera,Cole,Dana,Ray,Nyx,Ace,Sasha,Blaze,King".Split(',');
        cs.careerConfig = Add<CareerConfig>(common.transform, "CareerConfig");
        cs.careerConfig.careerSet = new CareerSet[5];
        cs.careerConfig.careerPrizeSet = new CareerPrizeSet[5];
        for (int i = 0; i < 5; i++)
        {
            cs.careerConfig.careerSet[i] = new CareerSet();
            // Prizes double with each career set. Shifting by i turns set 0's 500, 600, 700, 800,
            // 1000 into set 2's 2000, 2400, 2800, 3200, 4000.
            cs.careerConfig.careerPrizeSet[i] = new CareerPrizeSet { prize = new[] { 500, 600, 700, 800, 1000 } };
            for (int p = 0; p < 5; p++)
                cs.careerConfig.careerPrizeSet[i].prize[p] <<= i;
        }
        // Index 0 is music and index 1 is sounds, the order that CommonScript's volume setting and
        // playSound rely on.
        cs.audioSource = new[] { Add<AudioSource>(common.transform, "Music"), Add<AudioSource>(common.transform, "Sounds") };
        cs.audioSource[0].clip = new AudioClip { name = "music" };
        cs.audioSource[0].loop = true;

        // The loading indicator: a sprite spun by Rotate, plus a text label left for the Loading
        // script to fill.
        Loading loading = new GameObject("Loading").AddComponent<Loading>();
        loading.loadingIcon = Add<tk2dSprite>(loading.transform, "icon");
        loading.loadingIcon.SetSprite("loading");
        loading.loadingIcon.gameObject.AddComponent<Rotate>().rotate = new Vector3(0, 0, -180);
        loading.txtLoading = Label(loading.transform, "text");
    }

    // ---------------------------------------------------------------- garage

    static void Garage()
    {
        // The garage: the Garage component, a camera rig and a car spawn point, then a tk2d UI
        // tree whose named anchors hold the menus, panels and displays.
        Garage garage = new GameObject("Garage").AddComponent<Garage>();
        Transform g = garage.transform;
        garage.sndBuyCar = new AudioClip { name = "buy_car" };
        garage.sndBuyUpgrade = new AudioClip { name = "buy_upgrade" };
        // The camera sits inside two pivot nodes, X outside Y, 6 back on local x and 1.5 up.
        // Turning the pivots orbits it around the garage origin, where CarSpawn also sits.
        Add<Camera>(Node(Node(g, "cameraPivotX").transform, "cameraPivotY").transform, "Camera").transform.localPosition = new Vector3(-6, 1.5f, 0);
        Node(g, "CarSpawn");
        garage.renderImage = Add<RawImage>(g, "RenderImage");

        Transform ui = Node(g, "tk2dCamera").transform;
        Transform lowerLeft = Node(ui, "Anchor (LowerLeft)").transform;
        Transform lowerCenter = Node(ui, "Anchor (LowerCenter)").transform;
        Transform lowerRight = Node(ui, "Anchor (LowerRight)").transform;
        Transform upperLeft = Node(ui, "Anchor (UpperLeft)").transform;
        Transform middleCenter = Node(ui, "Anchor (MiddleCenter)").transform;

        // Only this menu panel starts visible among the lower-left panels. Back, paint and
        // tutorial start hidden.
        Transform menu = Panel(lowerLeft, "MenuButtons", true);
        Button(menu, "Dealer", "DEALER");
        Button(menu, "Upgrade", "UPGRADE");
        Button(menu, "Paint", "PAINT");
        // The tutorial has left and right variants. Their texts and OK buttons are stored as
        // two-element arrays in the same order, left first.
        Tutorial tutorial = Add<Tutorial>(lowerLeft, "tutorial_1", false);
        tutorial.alphaBG = Add<tk2dAlphaControl>(tutorial.transform, "bg");
        tutorial.alphaBG.gameObject.AddComponent<tk2dSprite>().SetSprite("tutorial_bg");
        tutorial.objLeft = Node(tutorial.transform, "left");
        tutorial.objRight = Node(tutorial.transform, "right");
        tutorial.tutorialText = new[] { Label(tutorial.objLeft.transform, "text"), Label(tutorial.objRight.transform, "text") };
        tutorial.btnOK = new[] { Button(tutorial.objLeft.transform, "btnOK", "CONTINUE").gameObject, Button(tutorial.objRight.transform, "btnOK", "CONTINUE").gameObject };
        Button(Panel(lowerLeft, "BackButton"), "btn", "BACK");
        PaintController paint = Panel(lowerLeft, "PaintButtons").gameObject.AddComponent<PaintController>();
        paint.colorItem = Resources.Load("UI/ColorItem", typeof(GameObject)) as GameObject;
        Button(paint.transform, "Glossy", "STANDARD");
        Button(paint.transform, "Satin", "SATIN");
        Button(paint.transform, "Neon", "NEON");
        Button(paint.transform, "Polarized", "POLARIZED");

        Transform settings = Panel(lowerCenter, "Settings");
        // The three settings toggles get no localization key, so their text stays unset here.
        Button(settings, "btnMusic", null);
        Button(settings, "btnSounds", null);
        Button(settings, "btnUnits", null);
        UpgradeController upgrade = Panel(lowerCenter, "UpgradeButtons").gameObject.AddComponent<UpgradeController>();
        upgrade.buyColor = Color.white;
        upgrade.fittedColor = Color.green;
        upgrade.lockedColor = Color.grey;
        // Parts and keys are paired by index in UPGRADE enum order. Nitro's null key leaves that
        // button's label unlocalized.
        string[] parts = { "Engine", "Gearbox", "Nitro", "Tyres", "Weight" }, partKeys = { "ENGINE", "GEARBOX", null, "TIRES", "WEIGHT" };
        for (int i = 0; i < parts.Length; i++)
            Button(upgrade.transform, "Upgrade" + parts[i], partKeys[i]);
        Transform tiers = Node(upgrade.transform, "UpgradeTierButtons").transform;
        // Five tier tabs. Only Tier1 starts with the selected tab sprite, and each shows its own
        // engine1 to engine5 icon and an ActionButton.
        for (int i = 1; i <= 5; i++)
        {
            Transform tab = Sliced(Node(tiers, "Tier" + i).transform, "ButtonGraphic", i == 1 ? "tbl_upgrades_select" : "tbl_upgrades").transform;
            Add<tk2dSprite>(tab, "Sprite").SetSprite("engine" + i);
            Button(tab, "ActionButton", null);
        }
        // The no-money note, the buy button and the car price start hidden.
        Label(Node(lowerCenter, "noMoney", false).transform, "text", "NO_ENOUGH_MONEY");
        Button(lowerCenter, "BuyCarButton", "BUY", false);
        Label(Node(lowerCenter, "CarPrice", false).transform, "Text");
        // TierInfo gets the career layout with five enemy slots; QuickRaceInfo gets one prize
        // label. Both start hidden.
        RaceInfoPanel(lowerCenter, "TierInfo", true);
        RaceInfoPanel(lowerCenter, "QuickRaceInfo", false);
        Sliced(Add<tk2dTiledSprite>(lowerCenter, "bottomBar").transform, "bg", "bar_bg");
        // Empty hidden panels, one per paint type, in ColorType order.
        foreach (string palette in new[] { "Glossy", "Satin", "Neon", "Polarized" })
            Panel(lowerCenter, palette);

        Button(Panel(upperLeft, "SettingsBtn", true), "btn", "SETTINGS");
        Transform stats = Panel(upperLeft, "CarStats").gameObject.AddComponent<CarStatController>().transform;
        Label(stats, "TierTitle");
        // Four stat bars, stat1 to stat4, the same count as STAT's values. Each is a 200-wide
        // background holding an upgrade fill and a value fill that start at the default width of
        // 100.
        for (int i = 1; i <= 4; i++)
        {
            Transform bg = Sliced(stats, "stat" + i + "Bg", "bar_bg", 200).transform;
            Sliced(bg, "stat" + i + "Upgrade", "bar_fill_green");
            Sliced(bg, "stat" + i + "Value", "bar_fill");
        }
        Label(Panel(upperLeft, "UpgradeInfo"), "text");
        Label(Node(Node(ui, "Anchor (UpperRight)").transform, "money").transform, "TextMesh");

        // The hidden map holds eight items: five tiers and three difficulties. Each badge sprite
        // is icn_ plus the lower-cased name, so Tier3 gives icn_tier3 and Hard gives icn_hard.
        Transform map = Node(middleCenter, "map", false).transform;
        foreach (string item in new[] { "Tier1", "Tier2", "Tier3", "Tier4", "Tier5", "Easy", "Medium", "Hard" })
        {
            Transform t = Node(map, item).transform;
            t.gameObject.AddComponent<tk2dAlphaControl>();
            Add<tk2dSprite>(t, "badge").SetSprite("icn_" + item.ToLower());
            Add<tk2dSprite>(t, "glow").SetSprite("glow");
            Node(t, "particles").AddComponent<ParticleSystem>();
            t.gameObject.AddComponent<MapItem>();
        }
        // A black full-screen fade that starts hidden.
        tk2dAlphaControl fade = Add<tk2dAlphaControl>(middleCenter, "fade", false);
        fade.gameObject.AddComponent<tk2dSprite>().SetSprite("black");

        Button(Panel(lowerRight, "RaceButton", true), "btn", "RACE");
        Label(Node(Panel(lowerRight, "BuyColor"), "ColorPrice").transform, "Text");
        Button(Node(ui, "Anchor (MiddleRight)").transform, "NextButton", null);
        Button(Node(ui, "Anchor (MiddleLeft)").transform, "PreviousButton", null);
    }

    /// <summary>
    /// Builds a race info panel. career chooses between five enemy slots, each with avatar, prize,
    /// selected and completed nodes, and a single prize label. Both layouts end with the
    /// quarter-mile and half-mile buttons.
    /// </summary>
    static void RaceInfoPanel(Transform parent, string name, bool career)
    {
        Transform info = Panel(parent, name);
        info.gameObject.AddComponent<RaceInfo>();
        Add<tk2dSprite>(info, "Sprite0");
        Label(info, "Title");
        Label(info, "Text");
        if (career)
        {
            for (int i = 1; i <= 5; i++)
            {
                Transform enemy = Node(info, "enemy" + i).transform;
                Add<tk2dSprite>(enemy, "avatar");
                Label(enemy, "prize");
                Node(enemy, "selected");
                Node(enemy, "completed");
            }
        }
        else
            Label(info, "prize");
        Button(info, "Race14", "MILE_1_4");
        Button(info, "Race12", "MILE_1_2");
    }

    // ---------------------------------------------------------------- race

    static void Race()
    {
        Game game = new GameObject("Game").AddComponent<Game>();
        // Root-level spawn points two units either side of the origin. Game.SpawnCar instantiates
        // the cars at their positions.
        game.playerSpawn = Node(null, "PlayerSpawn").transform;
        game.playerSpawn.position = new Vector3(-2, 0, 0);
        game.enemySpawn = Node(null, "EnemySpawn").transform;
        game.enemySpawn.position = new Vector3(2, 0, 0);
        GameObject main = new GameObject("Main Camera");
        main.AddComponent<Camera>();
        // Sits 8 behind and 3 above the origin, tilted down 15 degrees, and is Game's follow
        // camera.
        main.transform.position = new Vector3(0, 3, -8);
        main.transform.localEulerAngles = new Vector3(15, 0, 0);
        game.cameraFollow = main.AddComponent<CameraFollowTransform>();
        GameObject side = new GameObject("Side Camera");
        side.AddComponent<Camera>();
        side.transform.position = new Vector3(8, 2, 0);
        side.transform.localEulerAngles = new Vector3(0, 270, 0);
        // The side camera starts inactive. CameraSwitch receives both camera objects, main first.
        side.SetActive(false);
        CameraSwitch cameraSwitch = new GameObject("CameraSwitch").AddComponent<CameraSwitch>();
        cameraSwitch.objects = new[] { main, side };
        cameraSwitch.text = Add<Text>(cameraSwitch.transform, "Text");
        new GameObject("MenuSceneLoader").AddComponent<MenuSceneLoader>().menuUI = Resources.Load("UI/MenuUI", typeof(GameObject)) as GameObject;
        BoxCollider ground = new GameObject("Ground").AddComponent<BoxCollider>();
        // A 40 by 2000 box with its top at y 0 (centre -0.5, height 1). It spans z from -100 to
        // 1900.
        ground.size = new Vector3(40, 1, 2000);
        ground.transform.position = new Vector3(0, -0.5f, 900);
        new GameObject("Target").AddComponent<PlaceTargetWithMouse>();

        Result result = new GameObject("Result").AddComponent<Result>();
        // Result starts inactive. Game.ShowResult activates it once both cars finish, and Game
        // checks activeSelf so that happens once.
        result.gameObject.SetActive(false);
        game.result = result;
        Label(Node(result.transform, "Title").transform, "TextMesh");
        // Entries come in pairs: a name suffix, then a localization key. A null key, as for acc1
        // and acc2, leaves that label unset. left gives six rows and right gives four.
        string[] left = { "player_time", "YOUR_TIME", "enemy_time", "OPPONENTS_TIME", "max_speed", "MAX_SPEED", "acc1", null, "acc2", null, "perfect_shifts", "PERFECT_SHIFTS" };
        string[] right = { "race_prize", "RACE_PRIZE", "perfect_start", "LAUNCH_BONUS", "perfect_shift", "PERFECT_SHIFTS", "total", "TOTAL_WON" };
        ResultRows(Node(result.transform, "left_labels").transform, left, out result.alphaLeftLabels, out result.alphaLeftValues);
        ResultRows(Node(result.transform, "right_labels").transform, right, out result.alphaRightLabels, out result.alphaRightValues);
        // The retry button carries a LevelReset.
        Button(result.transform, "btnRestart", "RETRY").gameObject.AddComponent<LevelReset>();
    }

    /// <summary>
    /// For each pair it creates label_x and value_x texts and returns their alpha controls in two
    /// arrays of rows.Length / 2, in matching order. An odd trailing entry is dropped by the
    /// integer division.
    /// </summary>
    static void ResultRows(Transform parent, string[] rows, out tk2dAlphaControl[] labels, out tk2dAlphaControl[] values)
    {
        labels = new tk2dAlphaControl[rows.Length / 2];
        values = new tk2dAlphaControl[rows.Length / 2];
        for (int i = 0; i < labels.Length; i++)
        {
            labels[i] = Label(parent, "label_" + rows[2 * i], rows[2 * i + 1]).gameObject.AddComponent<tk2dAlphaControl>();
            values[i] = Label(parent, "value_" + rows[2 * i]).gameObject.AddComponent<tk2dAlphaControl>();
        }
    }
}
