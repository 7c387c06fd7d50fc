/*
 * Keeps one App component per scene as the program's hub: it holds an event manager and a process
 * manager and advances both every frame unless paused. Awake creates these managers, fills in the
 * audio and UI components and registers the handlers for quit, pause and scene-load requests.
 * Start then triggers the first menu-visibility and app-started events. Other code reaches this
 * object through the static get property and talks to it mostly by triggering events on Events.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Lormerex {
    [AddComponentMenu("Lormerex/App")]
    public class App : MonoBehaviour
    {
        /// <summary>
        /// Cached by the get property and never cleared here, so after the first lookup every call
        /// returns this same reference.
        /// </summary>
        private static App s_instance=null;

        public delegate void OnLoadingSceneAdvance(float completed);

        /// <summary>
        /// When true, Update returns early, so neither the event manager nor the process manager
        /// advances; only the two pause handlers below change it.
        /// </summary>
        private bool isPaused = false;
        public AppResource resource = null;

        public bool showMenuAtStartup = false;
        /// <summary>
        /// Read once in Awake; when true the App survives the single-mode loads done by
        /// OnAskLoadScene and OnAskReLoadScene.
        /// </summary>
        public bool keepWhenSceneChange=false;

        /// <summary>
        /// Looks first at the cache, then searches the scene, and only creates a new App GameObject
        /// when neither finds one; AddComponent runs the new App's Awake at once, so Events is
        /// ready on return.
        /// </summary>
        public static App get
        {
            get
            {
                if (s_instance == null)
                { //on tente de retrouver une instance existante
                    s_instance = FindObjectOfType(typeof(App)) as App;
                }
                else
                {
                    return s_instance;
                }

                if (s_instance == null)
                {//on force la création (situation anormale)
                    GameObject obj = new GameObject("App");
                    s_instance = obj.AddComponent<App>();
                }

                return s_instance;
            }
        }

        public Core.EventManager Events;
        public Core.ProcessManager Processes;
        public UI.UIManager UIManager;

        public bool IsPaused { get { return isPaused; } }

        public string Translate(string id)
        {
			return LanguageManager.trad(id);
        }

        public Audio.AudioManager Audio { get => audioMgr; }
        public Fx.FxController Fx { get => fxController; }


        public Audio.AudioManager audioMgr;
        public Fx.FxController fxController;

        /////////////////////////////////////////////////////////

        private void Awake()
        {
            Debug.Log("App started");

            // Both managers must exist before RegisterListeners and before Start triggers its
            // events.
            Events = new Core.EventManager();
            Processes = new Core.ProcessManager();

            // Components assigned in the inspector are kept; these calls only fill fields left
            // empty.
            if (audioMgr == null) audioMgr = gameObject.GetOrCreateComponent<Audio.AudioManager>();
            if (UIManager == null) UIManager = gameObject.GetOrCreateComponent<UI.UIManager>();

            // Unlike audio and UI, a missing FxController is not created, so Fx stays null in that
            // case.
            if (fxController != null) fxController.Init();

            RegisterListeners();

            if (keepWhenSceneChange) DontDestroyOnLoad(gameObject);
        }

        private void Start()
        {
            // Runs after Awake, so the handlers registered in RegisterListeners are already in
            // place when these events are triggered.
            Events.Trigger(new UI.Evt.SetMenuVisible(showMenuAtStartup));
            Events.Trigger(new Evt.AppStarted());
        }

        private void RegisterListeners()
        {
            Events.AddListener<Evt.AskQuit>(OnAskQuit);
            Events.AddListener<Evt.AskChangeScene>(OnAskLoadScene);
            Events.AddListener<Evt.AskReloadScene>(OnAskReLoadScene);
            Events.AddListener<Evt.AskNewPauseState>(OnAppPauseStateChanged);
            Events.AddListener<Evt.AskSwitchPauseState>(OnAskSwitchPauseState);
            Events.AddListener<Evt.AskLoadSceneWithLoadingScreen>(OnAskLoadSceneWithLoadingScreen);
        }

        private void Update()
        {
            if (isPaused)
                return;

            float dt = Time.deltaTime;
            Events.doStep(dt);
            Processes.doStep(dt);
        }

        public void OnApplicationQuit()
        {
            // Processes are deleted before the event manager is shut down.
            Processes.deleteAllProcess();
            Events.Quit();
        }

        public AppResource Resource
        {
            get { return resource; }
        }

        public void LoadScene(string sceneName, OnLoadingSceneAdvance callback = null)
        {
            // Load Level Async
            StartCoroutine(loadScene(sceneName, callback ?? new OnLoadingSceneAdvance(onSceneLoadingProgress)));
        }

        /// <summary>
        /// Loads additively, so the current scene stays loaded; with activation off, Unity holds
        /// progress at 0.9 until activation is allowed, so the loop ends there and the callback
        /// only sees values below 0.9.
        /// </summary>
        IEnumerator loadScene(string sceneName, OnLoadingSceneAdvance callback = null)
        {
            AsyncOperation AO = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
            AO.allowSceneActivation = false;

            while (AO.progress < 0.9f)
            {
                if (callback != null) callback(AO.progress);
                yield return null;
            }

            AO.allowSceneActivation = true;
        }

        /// <summary>
        /// Default no-op progress handler, so loadScene always gets a non-null callback.
        /// </summary>
        void onSceneLoadingProgress(float f)
        {
        }

        /////////////////////////////////////////////////////////////

        private void OnAppPauseStateChanged(Evt.AskNewPauseState evt)
        {
            isPaused = evt.isPaused;
            Debug.Log("new pause state : " + evt.isPaused);
        }

        private void OnAskSwitchPauseState(Evt.AskSwitchPauseState evt)
        {
            // Toggles the current state, e.g. false becomes true, whatever the previous request
            // was.
            isPaused = !isPaused;
            Debug.Log("new pause state : " + isPaused);
        }


        private void OnAskQuit(Evt.AskQuit evt)
        {
            Application.Quit();
        }

        void OnAskLoadScene(Evt.AskChangeScene evt)
        {
            Events.Trigger(new UI.Evt.SetPanelVisible(UI.UIPanel.PANEL_TYPE.LOADING, true));

            // Single mode replaces the loaded scenes, so this App is destroyed unless
            // keepWhenSceneChange was set.
            SceneManager.LoadScene(evt.newSceneName);

            Events.Trigger(new UI.Evt.SetPanelVisible(UI.UIPanel.PANEL_TYPE.LOADING, false));
        }
       
        void OnAskLoadSceneWithLoadingScreen(Evt.AskLoadSceneWithLoadingScreen evt)
        {
            LoadScene(evt.newSceneName);
        }
        
        void OnAskReLoadScene(Evt.AskReloadScene evt)
        {
            // Reloads the active scene by name in single mode.
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }
}
