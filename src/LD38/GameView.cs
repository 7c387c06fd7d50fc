using UnityEngine;

namespace LD38
{
	/// <summary>
	/// The game's scene root: options, stage library, human view and robots, reached through
	/// Instance.
	/// </summary>
	public class GameView : MonoBehaviour
	{
		public static GameView Instance;

		public RobotsManager robotsManager;
		public GameOptions gameOptions = new GameOptions();
		public StageLibrary stageLib;
		public HumanView humanView;
		public bool launchGameAtStart = false;
		public string stageSceneName = "Stage";

		void Awake()
		{
			Instance = this;
			gameOptions.Load();
		}

		public void OnSwitchPause()
		{
			LormerexAPI.Events.Trigger(new Lormerex.Evt.AskSwitchPauseState());
		}

		public void OnLoadGenericStageScene()
		{
			LormerexAPI.Events.Trigger(new Lormerex.Evt.AskChangeScene(stageSceneName));
		}
	}
}
