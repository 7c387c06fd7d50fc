/*
 * Enumerations naming ability readiness, the cause of a destruction, and game lifecycle events.
 */
namespace LD38 {
	public enum AbilityState {
		READY,
		RELOAD
	}

	public enum DESTROY_CAUSE {
		END_LEVEL,
		ROBOT_KILLED
	}

	public enum GAME_EVENT {
		START_GAME,
		PAUSE_CHANGED,
		GAME_FINISHED,
		GAME_QUIT
	}
}
