/*
 * Flies toward a point baseHeight above the one given to AdvanceTo. Each frame, Update raycasts
 * ahead against the Ground layer; on a hit, it steers toward a point baseHeight above the hit.
 * doMove then turns and moves the object forward. Near a detour point it returns to the real
 * destination. When minSpeed is not above zero, it stops within 1 unit of the destination.
 */
using UnityEngine;

namespace Lormerex.Helpers
{
	public class FlyMovable : IMovable
	{
		Vector3 destination;
		Vector3 currentDest;
		public float minSpeed;

		[SerializeField]
		float baseHeight = 10;
		[SerializeField]
		float distanceAnticipation = 30;

		bool isAtDest = true;

		Vector3 inertia = Vector3.zero;

		public Vector3 Destination 
		{
			get{ return destination; }
			set
			{
				destination = value;
				currentDest = destination;
			}
		}
		
		bool isMovingOnlyForward
		{
			get
			{
				return minSpeed > 0;
			}
		}
		
		void Update()
		{
			if(!isAtDest)
			{
				var forward = transform.forward;
				RaycastHit hit;
				if(Physics.Raycast(
						new Ray(transform.position,forward), out hit,
						distanceAnticipation,
						1<<LayerMask.NameToLayer("Ground")
					)){
					// Replaces the steering target on every frame the ray hits, so the path
					// follows the ground ahead.
					currentDest = hit.point + Vector3.up * baseHeight;

					Debug.DrawRay(transform.position, distanceAnticipation*forward, Color.red);
					Debug.DrawRay(transform.position, currentDest - transform.position, Color.magenta);
				}
				else
				{
					Debug.DrawRay(transform.position, distanceAnticipation*forward, Color.green);
				}

				doMove(Time.deltaTime);

				if(!isMovingOnlyForward)
				{
					if(currentDest == destination)
					{
						// Arrival is checked only while steering at the real destination, so a
						// detour point never counts as arrival.
						isAtDest = RangeFromDest < 1;
						if(isAtDest && currentDest == destination)
						{
							IsStopped = true;
						}
					}
					else
					{
						// Within 5 units of a detour point, steering switches back to the real
						// destination.
						if(RangeFromDest < 5)
						{
							currentDest = destination;
							
							Debug.DrawRay(transform.position, currentDest - transform.position, Color.cyan);
						}
						else
						{
							Debug.DrawRay(transform.position, currentDest - transform.position, Color.blue);
						}
					}
				}
				else
				{
					if(currentDest != destination){
						if(RangeFromDest < 5)
						{
							currentDest = destination;
							
							Debug.DrawRay(transform.position, currentDest - transform.position, Color.cyan);
						}
						else
						{
							Debug.DrawRay(transform.position, currentDest - transform.position, Color.blue);
						}
					}
				}
			}
		}
		
		public override void AdvanceTo( Vector3 dest )
		{
			Destination = dest + Vector3.up*baseHeight;
			
			isAtDest = false;
			IsStopped = false;
		}

		public override void OrientTo( Vector3 dest )
		{
		}
		
		void doMove( float dt )
		{
			Vector3 dir = (currentDest - transform.position).normalized;
			// dir is normalized, so its magnitude is 1 (or 0 at the target), and Lerp clamps the
			// parameter: speed is maxSpeed except at zero distance, where it is minSpeed.
			float speed = Mathf.Lerp( minSpeed, model.maxSpeed, dir.magnitude*4 );
			
			// The factor is turnSpeed × dt, for example 30 × 0.02 = 0.6 per frame; Quaternion.Lerp
			// clamps it at 1.
			transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(dir), model.turnSpeed*dt);

			inertia = speed * transform.forward;
			transform.position += inertia * dt;
		}
		
		public override bool IsStopped {
			get {
				return base.IsStopped;
			}
			set {
				base.IsStopped = value;
			}
		}
		
		public override float RangeFromDest {
			get {
				return (currentDest - transform.position).magnitude;
			}
		}
	}
}
