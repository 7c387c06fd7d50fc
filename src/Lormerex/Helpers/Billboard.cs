using UnityEngine;

namespace Lormerex.Helpers
{
	/// <summary>
	/// Forces the object to always face the camera by modifying its rotation every frame.
	/// The object will always orientate itself towards the camera, regardless of orientation
	/// of the camera.
	/// </summary>
	public class Billboard : MonoBehaviour
	{
		public Transform camera;
		public bool invert;
		public bool orientHeight = true;
		
		void Start()
		{
			if(camera == null)
			{
				camera = UnityEngine.Camera.main.transform;
			}
		}

		void Update()
		{
			// Copies the camera's facing direction rather than pointing at the camera position.
			Vector3 dir = ( (invert) ? -1 : 1 ) * (camera.transform.forward);
			if( !orientHeight )
			{
				dir.y = 0;
			}

			// Skipped when the direction is nearly zero, as with a vertical camera and
			// orientHeight off.
			if(dir.sqrMagnitude > 0.01f)
				transform.forward = dir;
		}

	}
}
