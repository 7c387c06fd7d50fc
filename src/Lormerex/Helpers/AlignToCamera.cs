/*
 * Turns the object toward the main camera on Awake and, if alignAtUpdate is set, every frame;
 * invert only swaps the up vector from the object's own to world up.
 */
using UnityEngine;

namespace Lormerex.Helpers
{
	public class AlignToCamera : MonoBehaviour
	{
		public bool invert=false;
		public bool alignAtUpdate = true;

		void Awake()
		{
			apply();
		}

		void Update()
		{
			if(alignAtUpdate)
			{
				apply();
			}
		}

		void apply()
		{
			if (!invert) {
				transform.LookAt (Camera.main.transform, transform.up);
			} else {
				transform.LookAt (Camera.main.transform.position, Vector3.up);
			}
		}
	}

}
