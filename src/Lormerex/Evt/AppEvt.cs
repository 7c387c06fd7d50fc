/*
 * Declares the event types that App listens for or triggers. Pause comes in two forms:
 * AskNewPauseState sets an explicit state and AskSwitchPauseState toggles it.
 */
namespace Lormerex.Evt
{
	public class AppStarted : IEvent {
	}

	public class AppQuit : IEvent
	{
	}

	public class AskQuit : IEvent
	{
	}

	public class AskReloadScene : IEvent
	{
	}

	public class AskNewPauseState : IEvent
	{
	  public AskNewPauseState(bool _isPaused)  { isPaused = _isPaused; }
	  public bool isPaused { get; private set; }
	}
	
	public class AskSwitchPauseState : IEvent
	{
	}
}

namespace Lormerex.Evt
{
	/// <summary>
	/// Triggers an immediate single-mode load, while the next class goes through App's additive
	/// asynchronous LoadScene.
	/// </summary>
	public class AskChangeScene : IEvent
	{
		public string newSceneName;
		public AskChangeScene(string _newSceneName) { newSceneName = _newSceneName; }
	}

	public class AskLoadSceneWithLoadingScreen : IEvent
	{
		public string newSceneName;
		public AskLoadSceneWithLoadingScreen(string _newSceneName) { newSceneName = _newSceneName; }
	}
}
