// The start: does the engine's part and no more. It builds the menu and stage scenes in code as
// the scenes would hold them, runs frames at a fixed dt through the host's hook, and plays one
// short fixed session through the VR device stand-in. Missing art is a blank placeholder.
using System;
using System.IO;
using LD38;
using LD38.UI;
using Lormerex;
using Lormerex.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Valve.VR;
using Valve.VR.Extras;
using Valve.VR.InteractionSystem;

static class Program
{
    const float dt = 0.05f;
    const int CellLayer = 9;
    static readonly SteamVR_Action_Boolean interact = SteamVR_Input.GetBooleanAction("InteractUI");
    static readonly SteamVR_Action_Boolean fire = SteamVR_Input.GetAction<SteamVR_Action_Boolean>("default", "Fire");
    static readonly SteamVR_Action_Boolean pause = SteamVR_Input.GetAction<SteamVR_Action_Boolean>("default", "pause");

    static GameObject gunPrefab, pointerPrefab;
    static StageLibrary library;
    static Transform head;
    static Hand leftHand, rightHand;
    static StageSelectorUi selector;
    static Button next, play, quit;
    static Text[] comboTexts;

    static void Main()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "ld38-example");
        if (Directory.Exists(Application.persistentDataPath)) Directory.Delete(Application.persistentDataPath, true);
        LayerMask.layerNames[CellLayer] = "BloodCell";
        BuildAssets();
        SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "Stage") BuildStage(); else BuildMenu(); };
        SceneManager.LoadScene("Menu");

        Run(5);
        Show("menu visible: " + UnityEngine.Object.FindObjectOfType<Menu>().isVisible());
        Show("left hand holds " + Held(leftHand) + ", right hand holds " + Held(rightHand));
        ShowStage();
        Click(next);
        ShowStage();
        Click(play);
        Show("scene: " + SceneManager.GetActiveScene().name);
        Run(2);
        Show("right hand holds " + Held(rightHand));

        fire.SetState(SteamVR_Input_Sources.RightHand, true);
        Run(1);
        fire.SetState(SteamVR_Input_Sources.RightHand, false);
        Show("right hand pulse: " + rightHand.lastHapticPulse);
        Run(8);
        ShowCombo();
        Run(40);
        Show("cell reached the player; hand pulses: left " + leftHand.lastHapticPulse + ", right " + rightHand.lastHapticPulse);
        ShowCombo();

        Press(pause);
        Show("paused: " + App.get.IsPaused);
        Press(pause);
        Show("paused: " + App.get.IsPaused);

        Click(quit);
        for (int i = 0; i < 100 && !Host.QuitRequested; i++) Host.Step(dt);
        Show("quit: " + Host.QuitRequested);
    }

    static void Run(int frames) { for (int i = 0; i < frames; i++) Host.Step(dt); }
    static void Show(string what) => Console.WriteLine("[shows] " + what);
    static string Held(Hand hand) => hand.attachedObjects.Count > 0 ? hand.attachedObjects[0].name : "nothing";

    static void ShowStage()
    {
        var shown = selector.currentSelectedStage;
        Show("selected stage: " + shown.texName.text + " (" + shown.texBPM.text + ", " + shown.texMusicName.text + ")");
    }

    static void ShowCombo()
    {
        Show("score " + comboTexts[0].text + ", x" + comboTexts[1].text + ", combo " + comboTexts[2].text + ", max combo " + comboTexts[3].text);
    }

    static void Press(SteamVR_Action_Boolean action)
    {
        action.SetState(SteamVR_Input_Sources.RightHand, true);
        Run(1);
        action.SetState(SteamVR_Input_Sources.RightHand, false);
        Run(1);
    }

    /// <summary>Looks at a button, then presses and releases the interact action.</summary>
    static void Click(Button button)
    {
        head.LookAt(button.transform.position);
        Run(1);
        Press(interact);
        head.rotation = Quaternion.identity;
    }

    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(active);
        if (parent != null) go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }

    static Button MakeButton(string label, Vector3 at, UnityEngine.Events.UnityAction onClick)
    {
        var go = GameObject.CreatePrimitive(PrimitiveType.Cube);
        go.name = label;
        go.layer = 5;
        go.transform.position = at;
        var button = go.AddComponent<Button>();
        Add<Text>("label", go.transform).text = label;
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>What the project would hold as assets: the weapons and the stages, kept across scenes.</summary>
    static void BuildAssets()
    {
        var bullet = GameObject.CreatePrimitive(PrimitiveType.Cube);
        bullet.name = "bullet";
        bullet.SetActive(false);
        bullet.transform.localScale = Vector3.one * 0.2f;
        bullet.AddComponent<Rigidbody>();
        bullet.AddComponent<BulletCell>();

        var gun = Add<Gun>("gun", null, false);
        gun.prefab = bullet.GetComponent<BulletCell>();
        gun.shootPos = new GameObject("muzzle").transform;
        gun.shootPos.SetParent(gun.transform, false);
        gun.shootPos.localPosition = new Vector3(0, 0, 0.3f);
        gun.config = new Gun.Config { initialVel = 20, shootTime = 0.2f, bulletCount = 6, reloadTime = 1 };
        gunPrefab = gun.gameObject;

        var pointer = Add<BloodCellPointer>("cell pointer", null, false);
        pointer.shootPos = pointer.transform;
        pointer.cellPointer = new GameObject("beam", typeof(LineRenderer));
        pointer.cellPointer.transform.SetParent(pointer.transform, false);
        pointerPrefab = pointer.gameObject;

        library = ScriptableObject.CreateInstance<StageLibrary>();
        library.stages.Add(Stage("Heart", "The main pump.", 90, 1, "Lub Dub"));
        library.stages.Add(Stage("Liver", "Filter the flow.", 120, 3, ""));
        foreach (var asset in new[] { bullet, gunPrefab, pointerPrefab }) UnityEngine.Object.DontDestroyOnLoad(asset);
    }

    static Gameplay Stage(string title, string description, int bpm, int difficulty, string musicTitle)
    {
        var stage = ScriptableObject.CreateInstance<Gameplay>();
        stage.title = title;
        stage.description = description;
        stage.bpm = bpm;
        stage.difficulty = difficulty;
        stage.musicTitle = musicTitle;
        stage.musicAuthor = "blank";
        stage.music = AudioClip.Create(title.ToLower() + "_theme", 44100 * 90, 1, 44100, false);
        stage.image = new Sprite { name = "blank" };
        return stage;
    }

    static GameView BuildCommon(bool launchGame)
    {
        var appObject = new GameObject("App");
        appObject.SetActive(false);
        var app = appObject.AddComponent<App>();
        app.showMenuAtStartup = true;
        appObject.SetActive(true);
        Add<EventSystem>("EventSystem");

        var view = Add<GameView>("GameView", null, false);
        view.launchGameAtStart = launchGame;
        view.stageLib = library;
        view.gameOptions.mainHandWeapon = gunPrefab;
        view.gameOptions.offHandWeapon = pointerPrefab;
        view.humanView = Add<HumanView>("HumanView", view.transform);
        view.humanView.maskBloodPart = 1 << CellLayer;
        view.robotsManager = Add<RobotsManager>("Robots", view.transform);
        view.gameObject.SetActive(true);

        var player = Add<Player>("Player");
        head = Add<Camera>("Head", player.transform).transform;
        head.tag = "MainCamera";
        head.localPosition = new Vector3(0, 1.6f, 0);
        player.hmdTransform = head;
        head.gameObject.AddComponent<VruiPointer>();
        leftHand = Hand(player.transform, SteamVR_Input_Sources.LeftHand, -0.3f);
        rightHand = Hand(player.transform, SteamVR_Input_Sources.RightHand, 0.3f);
        var vr = Add<VRInterface>("VRInterface", player.transform);
        vr.leftHand = leftHand;
        vr.rightHand = rightHand;
        vr.targetResetCamRot = head;
        return view;
    }

    static Hand Hand(Transform player, SteamVR_Input_Sources side, float x)
    {
        var hand = Add<Hand>(side.ToString(), player);
        hand.handType = side;
        hand.transform.localPosition = new Vector3(x, 1.2f, 0.3f);
        Add<AttachGunAtStart>("AttachGun", hand.transform);
        return hand;
    }

    static StageUi StageView(Transform parent, bool active)
    {
        var ui = Add<StageUi>("Stage", parent, active);
        ui.texName = Add<Text>("Name", ui.transform);
        ui.texDescription = Add<Text>("Description", ui.transform);
        ui.texBPM = Add<Text>("BPM", ui.transform);
        ui.texMusicName = Add<Text>("Music", ui.transform);
        ui.texMusicAuthor = Add<Text>("Author", ui.transform);
        ui.imgImage = Add<Image>("Image", ui.transform);
        ui.imgHumanPoint = Add<Image>("HumanPoint", ui.transform);
        for (int i = 0; i < 5; i++) ui.difficulty.Add(Add<Image>("Star", ui.transform).gameObject);
        return ui;
    }

    static void BuildMenu()
    {
        BuildCommon(false);
        var menuObject = new GameObject("Menu");
        menuObject.SetActive(false);
        var menu = menuObject.AddComponent<Menu>();
        Host.Set(menu, "type", UIPanel.PANEL_TYPE.MENU);
        menuObject.AddComponent<UIHub>();
        selector = Add<StageSelectorUi>("StageSelector", menu.transform);
        selector.stageTemplate = StageView(selector.transform, false);
        selector.stagesRoot = new GameObject("Stages").transform;
        selector.stagesRoot.SetParent(selector.transform, false);
        selector.currentSelectedStage = StageView(selector.transform, true);
        var options = Add<GameOptionsUI>("Options", menu.transform);
        options.togLeftWeapon = Add<Toggle>("Left", options.transform);
        options.togRightWeapon = Add<Toggle>("Right", options.transform);
        options.togDoubleWeapon = Add<Toggle>("Double", options.transform);
        next = MakeButton("Next", new Vector3(-1, 1.6f, 3), () => selector.incrementIndex(1));
        play = MakeButton("Play", new Vector3(1, 1.6f, 3), selector.startSelectedStage);
        menuObject.SetActive(true);
    }

    static void BuildStage()
    {
        BuildCommon(true);
        var comboObject = new GameObject("Combo");
        comboObject.SetActive(false);
        var combo = comboObject.AddComponent<ComboUi>();
        var fields = new[] { "tex_score", "tex_multiplicator", "tex_combo", "tex_MaxCombo" };
        comboTexts = Array.ConvertAll(fields, field => Add<Text>(field, comboObject.transform));
        for (int i = 0; i < fields.Length; i++) Host.Set(combo, fields[i], comboTexts[i]);
        combo.animator = comboObject.AddComponent<Animator>();
        comboObject.SetActive(true);
        var hub = Add<UIHub>("UIHub");
        quit = MakeButton("Quit", new Vector3(0, 3.6f, 3), hub.askQuitApplication);

        var target = GameObject.CreatePrimitive(PrimitiveType.Cube);
        target.name = "Blood cell";
        target.layer = CellLayer;
        target.transform.position = new Vector3(0.3f, 1.2f, 6);
        var cell = target.AddComponent<BloodPart>();
        cell.mainDirection = Vector3.back;
        cell.data.speed = 0.2f;

        var attacker = GameObject.CreatePrimitive(PrimitiveType.Cube);
        attacker.name = "Attacking cell";
        attacker.layer = CellLayer;
        attacker.transform.position = new Vector3(-8, 1.6f, 0);
        var attack = attacker.AddComponent<BloodPartAttack>();
        attack.target = head;
        attack.mainDirection = Vector3.right;
        attack.data.speed = 4;
    }
}
