/*
 * Static shortcuts to the App singleton and its services, each looked up through App.get at call
 * time.
 */
using UnityEngine;
using Lormerex;
using Lormerex.Core;
using Lormerex.Audio;
using Lormerex.UI;
using Lormerex.Evt;
using Lormerex.Fx;

public class LormerexAPI : MonoBehaviour {

	public static App App {
		get { return App.get; }
	}

	public static EventManager Events {
		get { return App.Events; }
	}
	public static ProcessManager Process {
		get { return App.Processes; }
	}
	#region services
	public static AudioManager Audio {
		get { return App.Audio; }
	}

	public static UIManager UIManager {
		get { return App.UIManager; }
	}

	public static FxController Fx {
		get { return App.Fx; }
	}
	#endregion

	public static void QuitApplication() {
		// Quitting is requested through an AskQuit event instead of being done here.
		LormerexAPI.Events.Trigger (new AskQuit());
	}

	public static string Translate(string id) {
		// Uses the lazily loaded language table, so the first call also loads it.
		return LanguageManager.trad (id);
	}

}
