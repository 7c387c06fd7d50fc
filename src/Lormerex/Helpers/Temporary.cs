using UnityEngine;

namespace Lormerex.Helpers
{
	/// <summary>
	/// Destroys its object duration seconds after it starts.
	/// </summary>
	public class Temporary : MonoBehaviour
	{
		public float duration = 1f;

		void Start()
		{
			Destroy(gameObject, duration);
		}
	}
}
