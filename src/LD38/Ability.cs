using UnityEngine;

namespace LD38
{
	[System.Serializable]
	public class AbilityData
	{
		public Robot createdRobot;
		public Building createdBuilding;
		public int goldCost = 10;
		/// <summary>
		/// Seconds spent in RELOAD after a cast.
		/// </summary>
		public float timeReload = 5.0f;

	}
}

namespace LD38
{
	[CreateAssetMenu]
	public class Ability : ScriptableObject {
		public string gamename;
		public Sprite sprite;
		public AbilityData data = new AbilityData();

		/// <summary>
		/// Spawns whichever of robot and building is set: both, one or none. Gold cost and reload
		/// are not applied here.
		/// </summary>
		public virtual void Activate()
		{
			if (data.createdRobot != null)
			{
				GameView.Instance.robotsManager.createRobot(data.createdRobot);
			}
			if (data.createdBuilding != null)
			{
				GameView.Instance.robotsManager.createBuilding(data.createdBuilding);
			}

		}
	}//

}//LD38



/*
	"Abilities" are something the player can activate to improve his chances and help him in the game.
*/
