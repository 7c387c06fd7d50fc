/*
 * Runs the game's gameplay parts inside a simulated world: most tests build objects by hand, fill
 * their fields, step 0.1 s frames through Frames, and check state, events and UI text. Scene,
 * Prefab, Cell and Holding are the shared builders. Scene sets up App, GameView and HumanView.
 * Prefab makes inactive templates, Cell makes a still target on the cell layer, and Holding
 * attaches an item to a hand. Events raised through LormerexAPI.Events drive player attacks, level
 * ends and score downloads, while SteamVR actions set by the tests act as the player's buttons and
 * triggers.
 */
using System.Collections.Generic;
using System.Linq;
using Evt;
using LD38;
using LD38.Events;
using LD38.UI;
using Lormerex;
using UnityEngine;
using UnityEngine.UI;
using Valve.VR;
using Valve.VR.InteractionSystem;
using Xunit;

public class GameTests : World
{
    /// <summary>
    /// Layer index for blood cells; Scene turns it into the bitmask 1 &lt;&lt; 9 = 512 for
    /// maskBloodPart, and Cell puts every target on this layer so that mask matches them.
    /// </summary>
    const int CellLayer = 9;

    /// <summary>
    /// App is added first, then a GameView whose HumanView mask selects only CellLayer.
    /// </summary>
    static GameView Scene()
    {
        Add<App>();
        var view = Add<GameView>();
        view.humanView = Add<HumanView>();
        view.humanView.maskBloodPart = 1 << CellLayer;
        return view;
    }

    static GameObject Prefab(string name, params System.Type[] types)
    {
        var go = new GameObject(name);
        // Deactivated before components are added, so under Unity's rules their Awake waits until
        // activation and the test can fill fields first; templates such as the bullet stay
        // inactive.
        go.SetActive(false);
        foreach (var t in types) go.AddComponent(t);
        return go;
    }

    static BloodPart Cell(Vector3 at)
    {
        var go = GameObject.CreatePrimitive(PrimitiveType.Cube);
        go.layer = CellLayer;
        go.transform.position = at;
        var part = go.AddComponent<BloodPart>();
        // Speed zero keeps the target where it was placed, so the distances the tests count on
        // stay fixed.
        part.data.speed = 0;
        return part;
    }

    static Hand Holding(GameObject held, SteamVR_Input_Sources side = SteamVR_Input_Sources.RightHand)
    {
        // The hand's GameObject is named after the side, for example RightHand.
        var hand = Add<Hand>(side.ToString());
        hand.handType = side;
        // Activated before attaching, since Prefab leaves objects inactive and the held item's
        // components must wake.
        held.SetActive(true);
        hand.AttachObject(held, GrabTypes.Scripted);
        return hand;
    }

    [Fact]
    public void Gun_ShootsPooledBulletsReloadsAndHits()
    {
        var view = Scene();
        var bullet = Prefab("bullet", typeof(BoxCollider), typeof(Rigidbody), typeof(BulletCell));
        bullet.transform.localScale = Vector3.one * 0.2f;
        var spark = Prefab("spark");
        bullet.GetComponent<BulletCell>().fxOnHitDefault.prefab = spark;
        var gun = Prefab("gun", typeof(Gun)).GetComponent<Gun>();
        gun.prefab = bullet.GetComponent<BulletCell>();
        gun.shootPos = new GameObject("muzzle").transform;
        gun.shootPos.SetParent(gun.transform);
        // Two bullets per charger, 0.25 s between shots and a 1 s reload; bullets leave at speed
        // 10 along the muzzle's forward, +z.
        gun.config = new Gun.Config { initialVel = 10, shootTime = 0.25f, bulletCount = 2, reloadTime = 1 };
        var hand = Holding(gun.gameObject);
        // The target sits 3 units down the barrel; a plain cube further on at z = 12 lies on the
        // same path.
        var cell = Cell(new Vector3(0, 0, 3));
        var wall = GameObject.CreatePrimitive(PrimitiveType.Cube);
        wall.transform.position = new Vector3(0, 0, 12);
        Frames(1);

        var fire = SteamVR_Input.GetAction<SteamVR_Action_Boolean>("default", "Fire");
        // Fire stays held for the rest of the test, so shots come only when the gun's own timing
        // allows.
        fire.SetState(SteamVR_Input_Sources.RightHand, true);
        Frames(1);
        var first = Object.FindObjectOfType<BulletCell>();
        Assert.Equal(1, hand.hapticPulseCount);
        Assert.Equal(1, gun.state.bulletInCharger);
        Assert.Equal(new Vector3(0, 0, 10), first.GetComponent<Rigidbody>().velocity);
        // At 10 units per second, four 0.1 s frames carry the bullet about 4 units, past the cell
        // at z = 3. The cell is destroyed, the score rises and the hit adds a second pulse.
        Frames(4);
        Assert.False(cell);
        Assert.Equal(1, view.humanView.scores.score);
        Assert.Equal(2, hand.hapticPulseCount);
        Assert.Same(first, Object.FindObjectOfType<BulletCell>());
        // Eleven frames bring no new pulse, a Temporary effect exists, and no active bullet is
        // found, since FindObjectOfType skips inactive objects.
        Frames(11);
        Assert.Equal(2, hand.hapticPulseCount);
        Assert.NotNull(Object.FindObjectOfType<Lormerex.Helpers.Temporary>());
        Assert.Null(Object.FindObjectOfType<BulletCell>());
        // The next frame fires again, and the very same BulletCell is active, so the bullet is
        // reused from a pool rather than created anew.
        Frames(1);
        Assert.Equal(3, hand.hapticPulseCount);
        Assert.Same(first, Object.FindObjectOfType<BulletCell>());

        // A player attack holds off firing: there is no pulse in the next 8 frames, and one comes
        // within 3 more.
        LormerexAPI.Events.Trigger(new BloodCellAttackPlayer());
        Frames(8);
        Assert.Equal(3, hand.hapticPulseCount);
        Frames(3);
        Assert.Equal(4, hand.hapticPulseCount);

        // The laser on the gun points +x at a UI-layer cube. While it touches UI, 30 frames bring
        // no shot; once the panel is removed, the held trigger fires again within 3 frames.
        var laser = Add<LaserUiPointer>("laser", gun.gameObject);
        // 1 << 5 selects Unity's built-in UI layer, which the panel uses.
        laser.layerUI = 1 << 5;
        laser.transform.forward = Vector3.right;
        gun.pointerUi = laser;
        var panel = GameObject.CreatePrimitive(PrimitiveType.Cube);
        panel.layer = 5;
        panel.transform.position = new Vector3(3, 0, 0);
        Frames(30);
        Assert.Equal(4, hand.hapticPulseCount);
        Object.Destroy(panel);
        Frames(3);
        Assert.Equal(5, hand.hapticPulseCount);
    }

    [Fact]
    public void BloodCellPointer_FocusesClicksAndReloads()
    {
        var view = Scene();
        // The beam's LineRenderer shows colorFocus while a cell is in line and colorEmpty once the
        // shot is spent.
        var pointer = Prefab("pointer", typeof(BloodCellPointer)).GetComponent<BloodCellPointer>();
        pointer.shootPos = pointer.transform;
        pointer.cellPointer = new GameObject("beam", typeof(LineRenderer));
        // A 0.5 s reload, so the six 0.1 s frames below (0.6 s) are enough to refill.
        pointer.config.reloadTime = 0.5f;
        Holding(pointer.gameObject, SteamVR_Input_Sources.LeftHand);
        var cell = Cell(new Vector3(0, 0, 5));
        Frames(1);
        var line = pointer.cellPointer.GetComponent<LineRenderer>();
        Assert.Equal(pointer.colorFocus, line.startColor);

        // Throttle on the left hand at 1 for two frames acts as the trigger. The cell dies, the
        // combo becomes 1, the haptic pulse goes to the left hand and the pointer reports empty.
        var throttle = SteamVR_Input.GetAction<SteamVR_Action_Single>("buggy", "Throttle");
        throttle.SetAxis(SteamVR_Input_Sources.LeftHand, 1);
        Frames(2);
        throttle.SetAxis(SteamVR_Input_Sources.LeftHand, 0);
        Assert.False(cell);
        Assert.Equal(1, view.humanView.scores.combo);
        Assert.Equal(SteamVR_Input_Sources.LeftHand, pointer.hapticAction.lastPulse.Value.source);
        Assert.Equal(pointer.colorEmpty, line.startColor);
        Assert.True(pointer.state.isEmpty());
        // 6 × 0.1 s = 0.6 s exceeds reloadTime 0.5, so the pointer is loaded again.
        Frames(6);
        Assert.False(pointer.state.isEmpty());
    }

    [Fact]
    public void BloodCells_MoveAttackThePlayerAndPulseTheHands()
    {
        Add<App>();
        var part = Add<BloodPart>();
        part.mainDirection = Vector3.right;
        part.data.speed = 2;
        // Speed 2 along +x for five 0.1 s frames gives 2 × 0.5 = 1 unit, hence (1, 0, 0).
        Frames(5);
        Near(new Vector3(1, 0, 0), part.transform.position);

        // Both hands are registered on VRInterface, so an attack can pulse them.
        var vr = Add<VRInterface>();
        vr.leftHand = Add<Hand>();
        vr.rightHand = Add<Hand>();
        int attacks = 0;
        LormerexAPI.Events.AddListener<BloodCellAttackPlayer>(e => attacks++);
        var attacker = Add<BloodPartAttack>();
        // Starts 8 units left of and 2 above the player at the origin; its height has dropped
        // after two frames, so it steers toward the target and not only along mainDirection.
        attacker.transform.position = new Vector3(-8, 2, 0);
        attacker.target = new GameObject("player").transform;
        attacker.mainDirection = Vector3.right;
        attacker.data.speed = 5;
        Frames(2);
        Assert.True(attacker.transform.position.y < 2);
        // Twenty more frames (2 s at speed 5) are enough to reach the player. It is destroyed,
        // raises exactly one BloodCellAttackPlayer and pulses both hands with (0.5, 1, 1).
        Frames(20);
        Assert.False(attacker);
        Assert.Equal(1, attacks);
        Assert.Equal((0.5f, 1f, 1f), vr.leftHand.lastHapticPulse);
        Assert.Equal((0.5f, 1f, 1f), vr.rightHand.lastHapticPulse);
    }

    [Fact]
    public void HumanView_ScoresKillsAndAttacks_ComboUiShowsThem()
    {
        var view = Scene().humanView;
        // The stun lasts 1 s; the 11 frames below (1.1 s) outlast it.
        view.stunDuration = 1;
        var go = new GameObject("combo");
        go.SetActive(false);
        var ui = go.AddComponent<ComboUi>();
        // Each Text is named after one of these names and handed to ComboUi under it while the
        // object is still inactive, so the fields are set before it wakes.
        var texts = new[] { "tex_score", "tex_multiplicator", "tex_combo", "tex_MaxCombo" }.Select(f => { var t = Add<Text>(f); Host.Set(ui, f, t); return t; }).ToArray();
        ui.animator = Add<Animator>();
        go.SetActive(true);

        // Eleven kills in a row give score 13, multiplier 2, combo 11 and max combo 11, with one
        // raise trigger per kill.
        for (int i = 0; i < 11; i++) view.clickBloodPart(Cell(Vector3.zero));
        Assert.Equal(new[] { "13", "2", "11", "11" }, texts.Select(t => t.text));
        Assert.Equal(Enumerable.Repeat("raise", 11), ui.animator.triggers);

        // An attack on the player keeps the score and max combo, drops the multiplier to 1 and the
        // combo to 0, fires reset and stuns the player.
        LormerexAPI.Events.Trigger(new BloodCellAttackPlayer());
        Assert.Equal(new[] { "13", "1", "0", "11" }, texts.Select(t => t.text));
        Assert.Equal("reset", ui.animator.triggers.Last());
        Assert.True(view.isPlayerStunned);
        Frames(11);
        Assert.False(view.isPlayerStunned);

        // The combo is already 0 here, so this checks that a level-end destruction with no part
        // does not count as a kill.
        LormerexAPI.Events.Trigger(new BloodPartDestroyed(null, DESTROY_CAUSE.END_LEVEL));
        Assert.Equal(0, view.scores.combo);
    }

    [Fact]
    public void WeaponPerHand_TogglesSaveAndHandsReattach()
    {
        Add<App>();
        var view = Add<GameView>();
        // Template names make the clones show as main(Clone) and off(Clone).
        view.gameOptions.mainHandWeapon = Prefab("main");
        view.gameOptions.offHandWeapon = Prefab("off");
        var left = Add<Hand>("left");
        left.handType = SteamVR_Input_Sources.LeftHand;
        var right = Add<Hand>("right");
        right.handType = SteamVR_Input_Sources.RightHand;
        // Each hand gets an AttachGunAtStart; with default options, both start holding the main
        // weapon.
        Add<AttachGunAtStart>("attach", left.gameObject);
        Add<AttachGunAtStart>("attach", right.gameObject);
        var ui = Add<GameOptionsUI>();
        ui.togLeftWeapon = Add<Toggle>();
        ui.togRightWeapon = Add<Toggle>();
        ui.togDoubleWeapon = Add<Toggle>();
        int changes = 0;
        LormerexAPI.Events.AddListener<MainHandChanged>(e => changes++);
        Frames(1);
        Assert.Equal("main(Clone)", left.attachedObjects.Single().name);
        Assert.Equal("main(Clone)", right.attachedObjects.Single().name);

        // The right hand loses its pose before the switch, so it has to wait to reattach.
        right.isPoseValid = false;
        // After this change the toggles end with left on and right off, and exactly one
        // MainHandChanged is raised.
        ui.togLeftWeapon.isOn = false;
        Assert.True(ui.togLeftWeapon.isOn && !ui.togRightWeapon.isOn);
        Assert.Equal(1, changes);
        // With no valid pose the right hand drops its weapon; once its pose is valid again, it
        // takes the off-hand one.
        Frames(1);
        Assert.Empty(right.attachedObjects);
        right.isPoseValid = true;
        Frames(1);
        Assert.Equal("off(Clone)", right.attachedObjects.Single().name);

        // Double weapon puts the main weapon in the right hand too and raises a second change.
        ui.togDoubleWeapon.isOn = true;
        Assert.Equal(2, changes);
        Frames(1);
        Assert.Equal("main(Clone)", right.attachedObjects.Single().name);

        var gun = right.attachedObjects.Single();
        // With the left hand gone, a fresh MainHandChanged still rebuilds the right hand's weapon
        // as a new instance.
        Object.Destroy(left.gameObject);
        Frames(1);
        LormerexAPI.Events.Trigger(new MainHandChanged());
        Frames(1);
        Assert.NotSame(gun, right.attachedObjects.Single());

        // A new GameView created after the old one is destroyed reads back the same choices:
        // weapon on the left, none on the right, double weapon.
        Object.Destroy(view.gameObject);
        Frames(1);
        var options = Add<GameView>().gameOptions;
        Assert.True(options.weaponOnLeftHand && !options.weaponOnRightHand && options.doubleWeapon);
    }

    /// <summary>
    /// Builds a stage card with five stars, of which the stage's difficulty count are shown. The
    /// template is inactive so only its clones under stagesRoot count, while the detail card is
    /// active.
    /// </summary>
    static StageUi StageView(bool active)
    {
        var go = new GameObject("stage");
        go.SetActive(active);
        var ui = go.AddComponent<StageUi>();
        Text T(string n) => Add<Text>(n, go);
        ui.texName = T("name"); ui.texDescription = T("description"); ui.texBPM = T("bpm");
        ui.texMusicName = T("music"); ui.texMusicAuthor = T("author");
        ui.imgHumanPoint = Add<Image>("point", go);
        for (int i = 0; i < 5; i++) ui.difficulty.Add(new GameObject("star"));
        ui.difficulty.ForEach(s => s.transform.SetParent(go.transform));
        return ui;
    }

    /// <summary>A stage; with no music title given, the title is never set, as in a new asset.</summary>
    static Gameplay Stage(string title, string musicTitle = null)
    {
        var stage = ScriptableObject.CreateInstance<Gameplay>();
        stage.title = title;
        stage.description = title + " level";
        if (musicTitle != null) stage.musicTitle = musicTitle;
        // 1000 samples at 1000 Hz make a 1 s clip, which is the TimeMax the last test expects.
        stage.music = AudioClip.Create(title + " song", 1000, 1, 1000, false);
        return stage;
    }

    [Fact]
    public void StageSelector_BrowsesAndStartsTheSelectedStage()
    {
        var view = Scene();
        view.stageLib = ScriptableObject.CreateInstance<StageLibrary>();
        var liver = Stage("Liver");
        // Liver gets no music title, so its music name falls back to the clip name, Liver song.
        liver.bpm = 120; liver.difficulty = 3; liver.musicAuthor = "Lub"; liver.humanPoint = new Vector2(4, 5);
        view.stageLib.stages.AddRange(new[] { Stage("Heart", "Beat"), liver, Stage("Lung", "Air") });
        // A saved index of 4 with three stages brings up Liver, index 1, which is 4 modulo 3.
        PlayerPrefs.SetInt("stageIndex", 4);
        var selector = Add<StageSelectorUi>();
        selector.stageTemplate = StageView(false);
        selector.stagesRoot = new GameObject("stages").transform;
        selector.currentSelectedStage = StageView(true);
        Frames(1);
        // One card per stage, in library order.
        Assert.Equal(new[] { "Heart", "Liver", "Lung" }, selector.stagesRoot.GetComponentsInChildren<StageUi>().Select(s => s.texName.text));
        var shown = selector.currentSelectedStage;
        Assert.Equal(new[] { "Liver", "Liver level", "120 bpm", "Liver song", "Lub" }, new[] { shown.texName, shown.texDescription, shown.texBPM, shown.texMusicName, shown.texMusicAuthor }.Select(t => t.text));
        Assert.Equal(3, shown.difficulty.Count(s => s.activeSelf));
        // humanPoint (4, 5) becomes the marker's local position with z at 0.
        Near(new Vector3(4, 5, 0), shown.imgHumanPoint.rectTransform.localPosition);

        // Index 1 → 2 shows Lung's title, Air; 2 → 0 wraps to Heart; 0 − 1 wraps back to 2.
        selector.incrementIndex(1);
        Assert.Equal("Air", shown.texMusicName.text);
        selector.incrementIndex(1);
        Assert.Equal("Heart", shown.texName.text);
        selector.incrementIndex(-1);
        Assert.Equal(2, selector.currentSelectedIndex);
        // Starting stores the index and loads the scene named Stage.
        selector.startSelectedStage();
        Assert.Equal(2, PlayerPrefs.GetInt("stageIndex"));
        Assert.Equal("Stage", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Abilities_SpawnThenReload()
    {
        var view = Scene();
        view.robotsManager = Add<RobotsManager>();
        var ability = ScriptableObject.CreateInstance<Ability>();
        ability.data.createdRobot = Prefab("robot", typeof(Robot)).GetComponent<Robot>();
        ability.data.createdBuilding = Prefab("building", typeof(Building)).GetComponent<Building>();
        // A one-second reload: 9 frames (0.9 s) are too few, while 11 (1.1 s) are enough.
        ability.data.timeReload = 1;
        var manager = Add<AbilityManager>();
        manager.abilities.Add(ability);
        Frames(1);
        manager.castAbility(0);
        // Skip(1) drops the manager's own Transform, which GetComponentsInChildren includes; one
        // cast yields one robot and one building.
        Assert.Equal(new[] { "robot(Clone)", "building(Clone)" }, view.robotsManager.GetComponentsInChildren<Transform>().Skip(1).Select(t => t.name));
        // Casting again at once does nothing, as the child count stays at 2.
        manager.castAbility(0);
        Frames(9);
        manager.castAbility(0);
        Assert.Equal(2, view.robotsManager.transform.childCount);
        Frames(2);
        manager.castAbility(0);
        Assert.Equal(4, view.robotsManager.transform.childCount);
    }

    [Fact]
    public void VRInterface_PauseSwitchesOrRecenters()
    {
        var view = Scene();
        // With launchGameAtStart set, the pause button toggles App's pause state.
        view.launchGameAtStart = true;
        var vr = Add<VRInterface>();
        var pause = SteamVR_Input.GetAction<SteamVR_Action_Boolean>("default", "pause");
        // One press is one frame down followed by one frame up.
        void Press() { pause.SetState(SteamVR_Input_Sources.LeftHand, true); Frames(1); pause.SetState(SteamVR_Input_Sources.LeftHand, false); Frames(1); }
        Press();
        Assert.True(App.get.IsPaused);
        Press();
        Assert.False(App.get.IsPaused);

        // With it cleared, pause recenters instead: the head sits at local (1, 1.7, 2) with yaw
        // 45, inside a rig turned by 30.
        view.launchGameAtStart = false;
        var rig = new GameObject("rig").transform;
        rig.localEulerAngles = new Vector3(0, 30, 0);
        vr.targetResetCamRot = new GameObject("head").transform;
        vr.targetResetCamRot.SetParent(rig, false);
        vr.targetResetCamRot.localPosition = new Vector3(1, 1.7f, 2);
        vr.targetResetCamRot.localEulerAngles = new Vector3(0, 45, 0);
        Press();
        Assert.False(App.get.IsPaused);
        // The rig's yaw becomes −45, shown as 315, and its position becomes the negated head
        // offset, cancelling the head's local pose; the rig's own 30° is replaced.
        Assert.Equal(315, rig.localEulerAngles.y, 2);
        Near(new Vector3(-1, -1.7f, -2), rig.localPosition);
    }

    [Fact]
    public void HighScores_ListAtMostTheLimit()
    {
        Add<App>();
        var list = Prefab("scores", typeof(HighScoreDisplayer)).GetComponent<HighScoreDisplayer>();
        list.prefab = Prefab("row");
        // Each row has three Text cells: rank, name and score.
        for (int i = 0; i < 3; i++) Add<Text>("cell", list.prefab);
        list.root = new GameObject("rows");
        // At most two rows, so bob is left out.
        list.limitEntryCount = 2;
        list.gameObject.SetActive(true);
        HighScoreEntry E(string n, int s) => new HighScoreEntry { username = n, score = s };
        // A + in a downloaded name is shown as a space.
        LormerexAPI.Events.Trigger(new HighScoreDownloaded(new List<HighScoreEntry> { E("john+doe", 30), E("amy", 20), E("bob", 10) }));
        Assert.Equal(new[] { "1.", "john doe", "30", "2.", "amy", "20" }, list.root.GetComponentsInChildren<Text>().Select(t => t.text));
        // A new download replaces the rows rather than adding to them.
        LormerexAPI.Events.Trigger(new HighScoreDownloaded(new List<HighScoreEntry> { E("zed", 5) }));
        Assert.Equal(new[] { "1.", "zed", "5" }, list.root.GetComponentsInChildren<Text>().Select(t => t.text));
    }

    [Fact]
    public void Keyboard_TypesUpperCaseWithinTheLimit()
    {
        var go = new GameObject("keyboard");
        go.SetActive(false);
        var keyboard = go.AddComponent<UiKeyboard>();
        var shown = Add<Text>();
        // The display Text is handed over by field name before the object is activated.
        Host.Set(keyboard, "tex_content", shown);
        keyboard.keys = "ab";
        keyboard.maxCharacterCount = 3;
        keyboard.butPrefab = Prefab("key", typeof(Button)).GetComponent<Button>();
        Add<Text>("label", keyboard.butPrefab.gameObject);
        keyboard.rootKeys = new GameObject("keys").transform;
        var heard = new List<string>();
        keyboard.onContentChanged.AddListener(heard.Add);
        go.SetActive(true);
        // createKeys is called by name and makes one button per character of keys, labelled a and
        // b.
        keyboard.SendMessage("createKeys");
        Assert.Equal(new[] { "a", "b" }, keyboard.rootKeys.GetComponentsInChildren<Text>().Select(t => t.text));

        // Pressing the second key adds b, shown in upper case.
        keyboard.rootKeys.GetChild(1).GetComponent<Button>().onClick.Invoke();
        keyboard.addLetter(' ');
        // maxCharacterCount 3 counts the space, so only the c of cd fits, giving B C.
        keyboard.addLetter("cd");
        Assert.Equal("B C", shown.text);
        keyboard.eraseLastLetter();
        keyboard.eraseAll();
        // One heard value per change: key b, space, cd, erase, and finally eraseAll, which leaves
        // an empty string.
        Assert.Equal(new[] { "B", "B", "B C", "B", "" }, heard);
    }

    [Fact]
    public void Charts_SwingOnAPulseAndDrawTheirValues()
    {
        // factor scales x by 2 per sample index and y by 3; the buffer holds 128 samples, with the
        // newest at the end.
        var chart = new ChartsDrawer { factor = new Vector3(2, 3, 10) };
        chart.Pulse();
        // After a pulse and four 0.1 s updates, the newest four samples (indices 124 to 127) read
        // 1, −1, 0, 0.
        for (int i = 0; i < 4; i++) chart.update(0.1f);
        Assert.Equal(new[] { 1f, -1f, 0f, 0f }, chart.values.Skip(124));
        var lines = Add<LineRenderer>();
        chart.refreshRenderer(lines);
        Assert.Equal(128, lines.positionCount);
        // Sample 125 gives x = 125 × 2 = 250 and y = −1 × 3 = −3.
        Near(new Vector3(250, -3, 0), lines.GetPosition(125));
    }

    [Fact]
    public void Gameplay_TimeMaxIsTheSongOrThreeMinutes()
    {
        var stage = Stage("Heart");
        // While useSongDuration is on, the 1 s clip from Stage sets TimeMax.
        Assert.Equal(1f, stage.TimeMax);
        stage.useSongDuration = false;
        // With it off, or with no music, TimeMax falls back to 180 s, three minutes.
        Assert.Equal(180f, stage.TimeMax);
        stage.useSongDuration = true;
        stage.music = null;
        Assert.Equal(180f, stage.TimeMax);
    }
}
