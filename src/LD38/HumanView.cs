using UnityEngine;
using LD38.Events;
using LD38.Gameplays.HumanGame;

namespace LD38
{
	/// <summary>
	/// The player's side: counts kills and attacks into the scores and stuns the player for a while
	/// after an attack.
	/// </summary>
	public class HumanView : MonoBehaviour
	{
		public Scores scores = new Scores();
		public LayerMask maskBloodPart;
		public float stunDuration = 1f;
		float stunnedUntil = float.MinValue;

		public bool isPlayerStunned
		{
			get { return Time.time < stunnedUntil; }
		}

		void OnEnable()
		{
			LormerexAPI.Events.AddListener<BloodPartDestroyed>(onBloodPartDestroyed);
			LormerexAPI.Events.AddListener<BloodCellAttackPlayer>(onBloodCellAttackPlayer);
		}

		void OnDisable()
		{
			LormerexAPI.Events.RemoveListener<BloodPartDestroyed>(onBloodPartDestroyed);
			LormerexAPI.Events.RemoveListener<BloodCellAttackPlayer>(onBloodCellAttackPlayer);
		}

		public void clickBloodPart(BloodPart p)
		{
			LormerexAPI.Events.Trigger(new BloodPartDestroyed(p, DESTROY_CAUSE.ROBOT_KILLED));
			p.destroy();
		}

		void onBloodPartDestroyed(BloodPartDestroyed evt)
		{
			if (evt.cause != DESTROY_CAUSE.ROBOT_KILLED)
				return;
			scores.addKill();
			LormerexAPI.Events.Trigger(new BloodScoreChanged(this));
		}

		void onBloodCellAttackPlayer(BloodCellAttackPlayer evt)
		{
			scores.resetCombo();
			stunnedUntil = Time.time + stunDuration;
			LormerexAPI.Events.Trigger(new BloodScoreChanged(this));
		}
	}
}
