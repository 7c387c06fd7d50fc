using UnityEngine;

namespace LD38
{
	public class Robot : MonoBehaviour
	{
	}

	public class Building : MonoBehaviour
	{
	}

	/// <summary>
	/// Spawns robots and buildings under itself.
	/// </summary>
	public class RobotsManager : MonoBehaviour
	{
		public Robot createRobot(Robot robot)
		{
			Robot created = Instantiate(robot, transform);
			created.gameObject.SetActive(true);
			return created;
		}

		public Building createBuilding(Building building)
		{
			Building created = Instantiate(building, transform);
			created.gameObject.SetActive(true);
			return created;
		}
	}
}
