using UnityEngine;

/// <summary>
/// simple mover, translate / rotate a GameObject
/// </summary>
/// 
namespace Lormerex.Helpers
{
	public class SimpleMover : MonoBehaviour
	{
	    public bool useWorld;

	    /// in m/s
	    public Vector3 translate = new Vector3(0,0,0);
	    /// in deg/s
	    public Vector3 rotate = new Vector3(0, 0, 0);


	    void Start()
		{
			
		}
		
		void Update()
		{
		    // Speeds are per second, so scaling by the frame time keeps motion independent of
		    // frame rate.
		    transform.Translate(translate * Time.deltaTime, useWorld ? Space.World : Space.Self);
		    // Rotation runs after translation, so a local-space move this frame uses the
		    // orientation from the previous frame.
		    transform.Rotate(rotate * Time.deltaTime, useWorld ? Space.World : Space.Self);
		}
	}
}
