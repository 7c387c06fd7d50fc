/*
 * Drives the framework's audio, UI panel, message, mover, facing and timed components through play
 * advanced by a counted number of frames. Most tests Add an App first, then raise events through
 * LormerexAPI.Events and read the results back from Unity objects. Private fields are set with
 * Host.Set. Components whose fields must be wired before they start are built on an inactive
 * GameObject and activated last.
 */
using System.Collections.Generic;
using System.Linq;
using Lormerex;
using Lormerex.Audio;
using Lormerex.Audio.Evt;
using Lormerex.Helpers;
using Lormerex.UI;
using Lormerex.UI.Evt;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class FrameworkJobsTests : World
{
    /// <summary>
    /// Uses 1000 samples per second at 1000 Hz, mono, so the length in seconds holds: Clip("song",
    /// 100) has 100000 samples and lasts 100 seconds.
    /// </summary>
    static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
    /// <summary>
    /// Finds the AudioSource under the current App that holds the clip, or null when none does;
    /// this is how the tests see whether a sound was started.
    /// </summary>
    static AudioSource Playing(AudioClip clip) => Object.FindObjectOfType<App>().GetComponentsInChildren<AudioSource>().FirstOrDefault(s => s.clip == clip);

    [Fact]
    public void Audio_PlaysSoundsAndFadesMusicOnEvents()
    {
        var app = Add<App>();
        Frames(1);
        var shot = Clip("shot", 1);
        LormerexAPI.Events.Trigger(new PlaySound(shot, 0.5f));
        var source = Playing(shot);
        Assert.True(source.isPlaying);
        Assert.Equal(0, source.spatialBlend);
        Assert.Equal(0.5f, source.volume);
        // A destroyed Unity object converts to false, so this expects the one-shot source to have
        // been destroyed by now rather than left stopped.
        Frames(17);
        Assert.False(source);

        var later = Clip("later", 1);
        LormerexAPI.Events.Trigger(new PlaySoundDelayed(later, 1, 0.5f));
        // Four frames are too few for the delayed sound and six are enough, so its delay ends
        // between those two counts.
        Frames(4);
        Assert.Null(Playing(later));
        Frames(2);
        Assert.True(Playing(later).isPlaying);

        var boom = Clip("boom", 1);
        LormerexAPI.Events.Trigger(new PlaySound3D(boom, new Vector3(1, 2, 3), 1, true));
        Near(new Vector3(1, 2, 3), Playing(boom).transform.position);
        Assert.Equal(1, Playing(boom).spatialBlend);
        var speaker = new GameObject("speaker").transform;
        // Given a transform instead of a position, the sound plays from an AudioSource added to
        // that transform itself.
        LormerexAPI.Events.Trigger(new PlaySound3D(boom, speaker, false));
        Assert.True(speaker.GetComponent<AudioSource>().isPlaying);

        LormerexAPI.Events.Trigger(new SetSoundVolume(0.3f));
        LormerexAPI.Events.Trigger(new SetMusicVolume(0.5f));
        // Sound volume is global, through AudioListener.volume, while music volume is set on the
        // music source, the App's second child.
        Assert.Equal(0.3f, AudioListener.volume);
        var music = app.transform.GetChild(1).GetComponent<AudioSource>();
        Assert.Equal(0.5f, music.volume);

        var song = Clip("song", 100);
        LormerexAPI.Events.Trigger(new PlayMusic(song, 1f));
        // Three frames into a one-second change, the old clip still plays at a lowered volume;
        // twelve frames later the new clip has replaced it at the full 0.5, so the music fades
        // out, switches and fades back in.
        Frames(3);
        Assert.InRange(music.volume, 0.01f, 0.4f);
        Assert.NotEqual(song, music.clip);
        Frames(12);
        Assert.Equal(song, music.clip);
        Assert.Equal(0.5f, music.volume);

        var other = Clip("other", 100);
        // The list holds one clip, so the clip SwitchMusic ends on is known; 120 frames leave time
        // for any fade to end.
        Host.Set(app.Audio, "MusicAtStart", new List<AudioClip> { other });
        LormerexAPI.Events.Trigger(new SwitchMusic());
        Frames(120);
        Assert.Equal(other, music.clip);

        LormerexAPI.Events.Trigger(new PlayMusic(song, 1f));
        Frames(2);
        // Deactivating and reactivating the App in the middle of a fade must not leave the music
        // low: a zero-length change afterwards ends with the new clip at the full 0.5.
        app.gameObject.SetActive(false);
        app.gameObject.SetActive(true);
        LormerexAPI.Events.Trigger(new PlayMusic(later, 0));
        Frames(3);
        Assert.Equal(later, music.clip);
        Assert.Equal(0.5f, music.volume);

        app.Audio.enabled = false;
        Object.Destroy(app.gameObject);
        Frames(1);
        // The volumes set earlier outlive the destroyed App: a fresh App starts with music at 0.5
        // and sound at 0.3.
        var next = Add<App>();
        Assert.Equal(0.5f, next.Audio.MusicVolume);
        Assert.Equal(0.3f, next.Audio.SoundVolume);
    }

    [Fact]
    public void AudioLoops_DrivePitchAndVolume()
    {
        Add<App>();
        var target = new GameObject("car").transform;
        var source = Add<AudioSource>();
        var model = new AudioLoopModel { clip = Clip("engine", 1) };
        var pitch = new AudioPitchProcess(model, source, target);
        LormerexAPI.Process.launchProcess(pitch);
        Assert.True(source.loop && source.isPlaying);
        // Moving the target 0.025 units before one frame is expected to give a pitch of 1.4.
        target.position = new Vector3(0.025f, 0, 0);
        Frames(1);
        Assert.Equal(1.4f, source.pitch, 3);
        pitch.Terminate();
        Assert.False(source.isPlaying);

        // Each setter moves its value a tenth of the way from the current value to the target:
        // volume goes from 0 toward the top of its 0..1 range, giving 0.1, and pitch goes from 1.4
        // toward 1 for a norm of 0, giving 1.36.
        var loop = new FxSoundLoop { source = source, volume = new Vector2(0, 1) };
        loop.setVolume(0);
        loop.setVolumeNorm(1);
        Assert.Equal(0.1f, source.volume, 3);
        loop.setPitchNorm(0);
        Assert.Equal(1.4f + 0.1f * (1 - 1.4f), source.pitch, 3);
    }

    /// <summary>
    /// Builds the panel on an inactive GameObject so its private type is already set through
    /// Host.Set when activation makes Unity run the component's Awake and OnEnable.
    /// </summary>
    static T Panel<T>(UIPanel.PANEL_TYPE type) where T : UIPanel
    {
        var go = new GameObject(type.ToString());
        go.SetActive(false);
        var panel = go.AddComponent<T>();
        Host.Set(panel, "type", type);
        go.SetActive(true);
        return panel;
    }

    [Fact]
    public void Panels_FollowTheUiEventsAndUiHubRequests()
    {
        Add<App>();
        var menu = Panel<Menu>(UIPanel.PANEL_TYPE.MENU);
        var options = Panel<Menu>(UIPanel.PANEL_TYPE.OPTIONS);
        var loading = Panel<Menu>(UIPanel.PANEL_TYPE.LOADING);
        var hub = Add<UIHub>();
        Frames(1);
        // The menu is hidden after the first frame here; App_ShowsTheMenuAtStartWhenAsked sets
        // showMenuAtStartup and expects it shown.
        Assert.False(menu.isVisible());

        LormerexAPI.Events.Trigger(new SetMenuVisible(true));
        Assert.True(menu.isVisible());
        // The switch event flips whatever visibility the menu has, so two in a row bring it back.
        LormerexAPI.Events.Trigger(new SetMenuVisibleSwitch());
        Assert.False(menu.isVisible());
        LormerexAPI.Events.Trigger(new SetMenuVisibleSwitch());
        Assert.True(menu.isVisible());

        // An EventSystem must exist for EventSystem.current to be read; opening the options then
        // selects the object named in objectSelectedAtOpen.
        Add<EventSystem>();
        var button = Add<Button>("back", options.gameObject);
        options.objectSelectedAtOpen = button.gameObject;
        hub.askSetOptions(true);
        Assert.Same(button.gameObject, EventSystem.current.currentSelectedGameObject);
        // Closing the options leaves the loading panel visible; the hub then hides and shows it
        // directly.
        hub.askSetOptions(false);
        Assert.False(options.isVisible());
        Assert.True(loading.isVisible());
        hub.askSetLoadingScreen(false);
        Assert.False(loading.isVisible());
        hub.askSetLoadingScreen(true);
        Assert.True(loading.isVisible());
        hub.askSetOptions(true);
        Assert.True(options.isVisible());

        var loaded = new List<string>();
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += (s, m) => loaded.Add(s.name);
        // A reload is expected to raise sceneLoaded exactly once.
        hub.askReloadScene(true);
        Assert.Single(loaded);
        Add<UIHub>().askQuitApplication();
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void App_ShowsTheMenuAtStartWhenAsked()
    {
        // Setting the flag before the first frame is enough for the menu to be shown by the end of
        // that frame.
        Add<App>().showMenuAtStartup = true;
        var menu = Panel<Menu>(UIPanel.PANEL_TYPE.MENU);
        Frames(1);
        Assert.True(menu.isVisible());
    }

    [Fact]
    public void PanelOptions_SlidersSetVolumesAndShowPercents()
    {
        Add<App>();
        // The sound volume is set before the panel starts, so the check below shows the slider
        // picked it up.
        LormerexAPI.Audio.SoundVolume = 0.8f;
        var go = new GameObject("options");
        // The slider and text fields are filled while the GameObject is inactive, so they are in
        // place when activation starts the component.
        go.SetActive(false);
        var panel = go.AddComponent<PanelOptions>();
        foreach (var s in new[] { panel.sliderSoundVolume, panel.sliderMusicVolume })
        {
            s.slider_value = Add<UnityEngine.UI.Slider>();
            s.tex_value = Add<Text>();
        }
        go.SetActive(true);
        // A volume of 0.8 shows as "80", the volume times 100.
        Assert.Equal(0.8f, panel.sliderSoundVolume.slider_value.value);
        Assert.Equal("80", panel.sliderSoundVolume.tex_value.text);

        // Moving a slider writes the volume at once: sound to AudioListener.volume, music to
        // LormerexAPI.Audio.MusicVolume.
        panel.sliderSoundVolume.slider_value.value = 0.25f;
        panel.sliderMusicVolume.slider_value.value = 0.756f;
        Assert.Equal(0.25f, AudioListener.volume);
        Assert.Equal(0.756f, LormerexAPI.Audio.MusicVolume);
        Assert.Equal("25", panel.sliderSoundVolume.tex_value.text);
        // The percent is cut, not rounded: 0.756 shows "75", not "76".
        Assert.Equal("75", panel.sliderMusicVolume.tex_value.text);

        panel.onFullscreenChange(false);
        Assert.False(Screen.fullScreen);
        panel.onFullscreenChange(true);
        Assert.True(Screen.fullScreen);
    }

    [Fact]
    public void Messages_ShowForTheirDurationQueuedOrReplaced()
    {
        Add<App>();
        var go = new GameObject("messages");
        go.SetActive(false);
        var d = go.AddComponent<GameMessageDisplayer>();
        d.root = new GameObject("root");
        d.animator = Add<Animator>();
        d.audioAppear = Add<AudioSource>();
        d.view.tex_message = Add<Text>();
        d.view.img_sprite = Add<Image>();
        // Each message lasts one second, and the frame counts below are set against that.
        d.messageDuration = 1;
        go.SetActive(true);
        Frames(1);
        Assert.False(d.root.activeSelf);

        var sprite = new Sprite();
        LormerexAPI.Events.Trigger(new GameMessage("hello", sprite));
        // The triggering call itself turns on the root, sets the animator's visible flag and plays
        // the appear sound.
        Assert.True(d.root.activeSelf && d.animator.GetBool("visible") && d.audioAppear.isPlaying);
        Assert.Equal("hello", d.view.tex_message.text);
        Assert.Same(sprite, d.view.img_sprite.sprite);
        Frames(11);
        Assert.False(d.root.activeSelf || d.animator.GetBool("visible"));

        // With queueing on and a queue size of 1, four quick messages are expected to leave two
        // waiting, then to show "3" and, one duration later, "4".
        d.enqueueMessage = true;
        d.maxMessageQueue = 1;
        foreach (var m in new[] { "1", "2", "3", "4" }) LormerexAPI.Events.Trigger(new GameMessage(m));
        Assert.Equal(2, d.nextMessages.Count);
        Frames(2);
        Assert.Equal("3", d.view.tex_message.text);
        Frames(11);
        Assert.Equal("4", d.view.tex_message.text);

        d.enqueueMessage = false;
        // With queueing off, a new message replaces the shown one at once.
        LormerexAPI.Events.Trigger(new GameMessage("now"));
        Assert.Equal("now", d.view.tex_message.text);

        d.enqueueMessage = true;
        LormerexAPI.Events.Trigger(new GameMessage("after"));
        // A message raised while queueing is on is still shown after the GameObject is deactivated
        // and reactivated.
        go.SetActive(false);
        go.SetActive(true);
        Assert.True(d.root.activeSelf);
        Assert.Equal("after", d.view.tex_message.text);
    }

    [Fact]
    public void MouseCatcher_RaisesEnterAndExit()
    {
        Add<App>();
        var heard = new List<bool>();
        // Each PointerEnterUi adds its isOnUi flag, so the list records the order of enters and
        // exits.
        LormerexAPI.Events.AddListener<PointerEnterUi>(e => heard.Add(e.isOnUi));
        var catcher = Add<UIMouseCatcher>();
        ExecuteEvents.Execute(catcher.gameObject, new PointerEventData(null), ExecuteEvents.pointerEnterHandler);
        ExecuteEvents.Execute(catcher.gameObject, new PointerEventData(null), ExecuteEvents.pointerExitHandler);
        ExecuteEvents.Execute(catcher.gameObject, new PointerEventData(null), ExecuteEvents.pointerEnterHandler);
        // Disabling the catcher while the pointer is over it adds a last false, making four
        // entries.
        catcher.enabled = false;
        Assert.Equal(new[] { true, false, true, false }, heard);
    }

    [Fact]
    public void ViewHelpers_SetTextsActivesAndFills()
    {
        var button = Add<Button>();
        Add<Text>("label", button.gameObject);
        GuiView.setText(button, "Play");
        Assert.Equal("Play", button.GetComponentInChildren<Text>().text);
        GuiView.setActive(button, false);
        Assert.False(button.gameObject.activeSelf);
        // This call has no assertion: with a null Text it passes as long as it throws nothing.
        GuiView.setText((Text)null, "nothing");

        var ui = Add<Lormerex.UI.UIBehaviour>();
        var text = Add<Text>();
        var image = Add<Image>();
        // A float shows with one decimal, 12.34 as "12.3", an int shows as it is, and a float
        // given with an Image sets its fillAmount.
        ui.setContent(text, 12.34f);
        Assert.Equal("12.3", text.text);
        ui.setContent(text, 7);
        Assert.Equal("7", text.text);
        ui.setContent(image, 0.4f);
        Assert.Equal(0.4f, image.fillAmount);
        GuiView.setActive(text, false);
        Assert.False(text.gameObject.activeSelf);
    }

    [Fact]
    public void Movers_MoveTurnAndFly()
    {
        var mover = Add<SimpleMover>();
        mover.useWorld = true;
        mover.translate = new Vector3(0, 0, 1);
        mover.rotate = new Vector3(0, 90, 0);
        // After ten frames the mover is expected exactly one unit along world z and turned 90
        // degrees about y, the values of translate and rotate.
        Frames(10);
        Near(new Vector3(0, 0, 1), mover.transform.position);
        Assert.Equal(90, mover.transform.eulerAngles.y, 1);

        var menu = Add<RotateMenu>();
        menu.target = menu.transform;
        // One step is expected to turn the target 60 degrees; twenty frames leave time for the
        // turn to finish.
        menu.incrementStep(1);
        Frames(20);
        Assert.Equal(60, menu.transform.localEulerAngles.y, 0);

        // The wall is put on layer 8, named Ground here; it spans x from -5 to 5, y from -5 to 15
        // and z from 9.5 to 10.5, across the path from the start (0,10,0) to the target (0,0,30).
        LayerMask.layerNames[8] = "Ground";
        var wall = GameObject.CreatePrimitive(PrimitiveType.Cube);
        wall.layer = 8;
        wall.transform.position = new Vector3(0, 5, 10);
        wall.transform.localScale = new Vector3(10, 20, 1);
        var fly = Add<FlyMovable>();
        fly.model.maxSpeed = 10;
        fly.transform.position = new Vector3(0, 10, 0);
        fly.AdvanceTo(new Vector3(0, 0, 30));
        float maxY = 0;
        // Steps one frame at a time, keeping the highest y reached, for at most 100 frames, so a
        // mover that never stops fails the test instead of looping forever.
        for (int i = 0; i < 100 && !fly.IsStopped; i++) { Frames(1); maxY = Mathf.Max(maxY, fly.transform.position.y); }
        Assert.True(fly.IsStopped);
        // The wall top is at y 15, so a peak above 16 shows the mover rose over it with a margin.
        Assert.True(maxY > 16, "rose over the wall: " + maxY);
        // The end point is expected at the starting height of 10, not at the target's y of 0.
        Assert.True(Vector3.Distance(fly.transform.position, new Vector3(0, 10, 30)) < 1);
    }

    [Fact]
    public void Facing_AlignsToTheMainCamera()
    {
        var cam = Add<Camera>("cam");
        cam.tag = "MainCamera";
        // The camera sits at z 10 looking along +x: AlignToCamera, with no frame run, faces from
        // the origin toward the camera's position, +z, while Billboard after one frame takes the
        // camera's own forward, +x.
        cam.transform.position = new Vector3(0, 0, 10);
        cam.transform.forward = new Vector3(1, 0, 0);
        var align = Add<AlignToCamera>();
        Near(new Vector3(0, 0, 1), align.transform.forward);
        var board = Add<Billboard>();
        Frames(1);
        Near(new Vector3(1, 0, 0), board.transform.forward);
    }

    [Fact]
    public void Timed_BlinkLoadAndCountBeats()
    {
        var blinker = Add<ColorBlinker>();
        blinker.rend = blinker.gameObject.AddComponent<MeshRenderer>();
        blinker.color = Color.red;
        // The colour is expected to flip between the samples taken after 1, 6 and 11 frames.
        Frames(1);
        Assert.Equal(Color.white, blinker.rend.material.color);
        Frames(5);
        Assert.Equal(Color.red, blinker.rend.material.color);
        Frames(5);
        Assert.Equal(Color.white, blinker.rend.material.color);

        var screen = Add<LoadingScreen>();
        var text = Add<Text>();
        Host.Set(screen, "tex_seq", text);
        var spells = new GameObject("spells");
        screen.timeSeq = 0.5f;
        screen.seqs.Add(new LoadingScreen.LoadSeq { text = "spells", objSpells = spells, deleteAfter = true });
        // The first step's text shows at once; seven frames later the step marked deleteAfter has
        // destroyed its object and the screen has turned itself off.
        screen.LoadObjects();
        Assert.Equal("Loading ... spells", text.text);
        Frames(7);
        Assert.False(spells);
        Assert.False(screen.gameObject.activeSelf);

        var bpm = new BpmAnalyser();
        bpm.Reset();
        Frames(5);
        // Reading Pulse twice gives the same 82.5, so a read does not change the value.
        Assert.Equal(82.5f, bpm.Pulse(), 2);
        Assert.Equal(82.5f, bpm.Pulse(), 2);
    }
}
