/*
 * Checks the framework's core: the App that runs events and processes, pause and quit, scene
 * loading through UIHub and events, the EventManager on its own, timer, event-sending and lerp
 * processes, the translation table and the version label. Processes are launched through
 * LormerexAPI.Process and moved on either by Frames or by Run, which steps Host by a fixed time
 * and counts the steps; most asserts compare those counts.
 */
using System.Collections.Generic;
using Lormerex;
using Lormerex.Evt;
using Lormerex.Proc;
using Lormerex.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class FrameworkTests : World
{
    [Fact]
    public void App_RunsEventsAndProcessesUntilPausedThenQuits()
    {
        var app = Add<App>();
        Assert.NotNull(app.Events);
        Assert.NotNull(app.Processes);
        Assert.NotNull(LormerexAPI.Audio);
        Assert.NotNull(LormerexAPI.UIManager);
        // App.get is expected to be the App just added.
        Assert.Same(app, App.get);

        int started = 0;
        app.Events.AddListener<AppStarted>(e => started++);
        var timer = new Lormerex.Proc.TimerProcess(0.25f);
        LormerexAPI.Process.launchProcess(timer);
        // The quit event is queued before its listener is added and still reaches it, so queued
        // events are delivered when a step runs, not when they are queued.
        app.Events.Enqueue(new AppQuit());
        int quitEvents = 0;
        app.Events.AddListener<AppQuit>(e => quitEvents++);

        // While paused, five frames neither deliver the queued quit nor finish the 0.25 timer;
        // once unpaused, three frames do both.
        app.Events.Trigger(new AskNewPauseState(true));
        Frames(5);
        Assert.Equal(0, quitEvents);
        Assert.False(timer.IsFinished);
        app.Events.Trigger(new AskSwitchPauseState());
        Assert.False(app.IsPaused);
        Frames(3);
        Assert.Equal(1, started);
        Assert.Equal(1, quitEvents);
        Assert.True(timer.IsFinished);

        LormerexAPI.QuitApplication();
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void App_LoadsScenesOnRequest()
    {
        var loaded = new List<string>();
        // The handler is removed in finally, so it records nothing from other tests even when an
        // assert fails.
        System.Action<Scene, LoadSceneMode> onLoad = (s, m) => loaded.Add(s.name + ":" + m);
        SceneManager.sceneLoaded += onLoad;
        try
        {
            Add<App>();
            var hub = Add<UIHub>();
            hub.askLoadSceneWithLoadingScreen("Loading");
            // The loading scene is added in Additive mode; the change and the reload each load
            // Stage in Single mode, which also destroys the hub, read as false through Unity's
            // object check.
            Frames(6);
            Assert.Equal(new[] { "Loading:Additive" }, loaded);

            LormerexAPI.Events.Trigger(new AskChangeScene("Stage"));
            Assert.Equal("Stage", SceneManager.GetActiveScene().name);
            Assert.False(hub);
            LormerexAPI.Events.Trigger(new AskReloadScene());
            Assert.Equal(new[] { "Loading:Additive", "Stage:Single", "Stage:Single" }, loaded);
        }
        finally { SceneManager.sceneLoaded -= onLoad; }
    }

    [Fact]
    public void Events_TriggerNowEnqueueNextStepOnlyToTheirType()
    {
        var events = new Lormerex.Core.EventManager();
        var heard = new List<string>();
        // The delegate is kept in a variable because RemoveListener below is given the same
        // delegate that was added.
        Lormerex.Core.EventManager.EventDelegate<AskQuit> onQuit = e => heard.Add("quit");
        events.AddListener(onQuit);
        events.AddListener<Lormerex.Audio.Evt.PlaySound>(e => heard.Add("sound"));

        events.Trigger(new AskQuit());
        // A PlaySoundDelayed does not reach the PlaySound listener: delivery goes by the event's
        // own type.
        events.Trigger(new Lormerex.Audio.Evt.PlaySoundDelayed(null, 1, 1));
        Assert.Equal(new[] { "quit" }, heard);

        // Enqueue holds the event until doStep delivers it.
        events.Enqueue(new Lormerex.Audio.Evt.PlaySound(null));
        Assert.Single(heard);
        events.doStep(0.1f);
        Assert.Equal(new[] { "quit", "sound" }, heard);

        events.RemoveListener(onQuit);
        events.Trigger(new AskQuit());
        Assert.Equal(2, heard.Count);
    }

    /// <summary>
    /// Launches the process and steps Host by dt until it finishes, at most max times so a process
    /// that never ends cannot hang the test, and returns the number of steps taken.
    /// </summary>
    static int Run(IProcess p, float dt = 0.25f, int max = 200)
    {
        LormerexAPI.Process.launchProcess(p);
        int frames = 0;
        while (!p.IsFinished && frames < max) { Host.Step(dt); frames++; }
        return frames;
    }

    [Fact]
    public void Timers_EndAfterTheirDelay()
    {
        Add<App>();
        int ended = 0, ticks = 0;
        // With steps of 0.25 a 1-second delay is reached on step 4: Lormerex.Proc.TimerProcess and
        // TimedEvent finish there, while Lormerex.TimerProcess finishes one step later, on 5. Each
        // callback runs once, so ended ends at 2.
        Assert.Equal(5, Run(new Lormerex.TimerProcess(1f, p => ended++)));
        Assert.Equal(4, Run(new Lormerex.Proc.TimerProcess(1f)));
        Assert.Equal(4, Run(new TimedEvent(1f, p => ended++)));
        Assert.Equal(2, ended);

        var ticker = new TickerEvent(0.25f, p => ticks++);
        LormerexAPI.Process.launchProcess(ticker);
        Frames(10);
        // TickCount and the number of callback runs are expected to agree.
        Assert.Equal(4, ticker.TickCount);
        Assert.Equal(4, ticks);
    }

    [Fact]
    public void EventProcesses_EnqueueTheirEvent()
    {
        Add<App>();
        int quits = 0, pauses = 0;
        LormerexAPI.Events.AddListener<AppQuit>(e => quits++);
        LormerexAPI.Events.AddListener<AppStarted>(e => pauses++);
        // The first frame delivers one AppStarted, counted in pauses, before the ticked sender
        // adds its three.
        Frames(1);
        var delayed = new SendEventDelayed(new AppQuit(), 0.3f);
        var ticked = new SendEventTicked(new AppStarted(), 0.2f, 3);
        LormerexAPI.Process.launchProcess(delayed);
        LormerexAPI.Process.launchProcess(ticked);
        // One 0.25 step is short of the 0.3 delay, so no quit is heard yet.
        Host.Step(0.25f);
        Assert.Equal(0, quits);
        Frames(10);
        Assert.Equal(1, quits);
        Assert.Equal(1 + 3, pauses);
        Assert.True(ticked.IsFinished);
    }

    [Fact]
    public void Lerps_ReachTheirTargets()
    {
        Add<App>();
        var a = new GameObject("a").transform;
        var b = new GameObject("b").transform;
        Run(new Lormerex.LerpToProcess(a, new Vector3(1, 2, 3), 0.5f));
        Run(new Lormerex.Proc.LerpToProcess(b, new Vector3(-1, 0, 0), Quaternion.Euler(0, 90, 0), 0.5f));
        Near(new Vector3(1, 2, 3), a.position);
        Near(new Vector3(-1, 0, 0), b.position);
        Assert.Equal(90, b.eulerAngles.y, 2);

        // A 1-second scale lerp takes 4 steps of 0.25.
        Assert.Equal(4, Run(new Lormerex.LerpScaleProcess(a, Vector3.zero, Vector3.one * 2, 1f)));
        Near(Vector3.one * 2, a.localScale);
        var curve = AnimationCurve.Linear(0, 0, 1, 1);
        Run(new Lormerex.Proc.LerpScaleProcess(b, Vector3.one, Vector3.one * 3, 0.5f, curve));
        Near(Vector3.one * 3, b.localScale);

        Run(new ScaleUpProcess(a, 0.5f, curve));
        Near(Vector3.one, a.localScale);
        Run(new ScaleDownProcess(a, 0.5f, AnimationCurve.Linear(0, 1, 1, 0)));
        Near(Vector3.zero, a.localScale);

        var mat = new Material(Shader.Find("Standard"));
        var fade = new LerpColorProcess(mat, 1f, 0.2f, 0.5f);
        // The fade must end within ten 0.25 steps, at an alpha of 0.2.
        Assert.True(Run(fade) < 10);
        Assert.Equal(0.2f, mat.color.a, 3);
    }

    [Fact]
    public void ScaleLerp_CancelsWhenItsTransformIsDestroyed()
    {
        Add<App>();
        var go = new GameObject("gone");
        var lerp = new Lormerex.Proc.LerpScaleProcess(go.transform, Vector3.zero, Vector3.one, 10f);
        LormerexAPI.Process.launchProcess(lerp);
        // The lerp would run for 10 seconds, so finishing within three frames shows it ended
        // because its transform was destroyed.
        Object.Destroy(go);
        Frames(3);
        Assert.True(lerp.IsFinished);
    }

    [Fact]
    public void Translate_GivesUnknownIdsBackAndKeepsTextsSetBeforeAnyLookup()
    {
        Restart();
        // A text set before any lookup is found, and an unknown id comes back as itself; after
        // Restart the earlier text is still found, but a further English load drops it and the id
        // comes back.
        LanguageManager.setTraduction("menu.play", "Jouer");
        Assert.Equal("Jouer", LormerexAPI.Translate("menu.play"));
        Assert.Equal("menu.unknown", LormerexAPI.Translate("menu.unknown"));
        Restart();
        Assert.Equal("Jouer", LormerexAPI.Translate("menu.play"));
        Lang.LanguageManager.LoadLanguageFile(Lang.Language.English);
        Assert.Equal("menu.play", LormerexAPI.Translate("menu.play"));
    }

    /// <summary>What a new run starts from: no language loaded yet, and an empty table.</summary>
    static void Restart()
    {
        // Sets the private static isInit of LanguageManager back to false by reflection, then
        // loads the English file.
        typeof(LanguageManager).GetField("isInit", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
        Lang.LanguageManager.LoadLanguageFile(Lang.Language.English);
    }

    [Fact]
    public void DisplayVersion_ShowsPrefixAndVersion()
    {
        var display = Add<DisplayVersion>();
        display.tex_version = Add<Text>();
        Frames(1);
        Assert.Equal("version " + Application.version, display.tex_version.text);
        // The version is expected to start with two dot-separated numbers.
        Assert.Matches(@"^\d+\.\d+", Application.version);
    }
}
