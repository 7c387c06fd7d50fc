/*
 * Moves an attacking blood part along its main direction. When a target comes within range, it
 * bends the part's path toward the target, or at contact range raises an attack event and destroys
 * the part. Movement is done either by changing the position directly or by changing the
 * rigidbody's velocity.
 */
using UnityEngine;
using Lormerex.Fx;
using LD38.Events;

namespace LD38
{
	public class BloodPartAttack : BloodPart {

		public Transform target;

		public bool usePhysics = false;
		private Rigidbody rigid;

		public float range = 10;
		public float rangeCollision = 1;
		public float rangeAvoid = 3;

		[Range(0,1)] public float attackFactor = 1;
		public float forceFactor = 1;

		void Start()
		{
			rigid = GetComponent<Rigidbody>();
			// Once Start has run, usePhysics is true whatever the inspector value was.
			switchToPhysics();

		}
		public void switchToPhysics()
		{
			usePhysics = true;
		}

		public override void doStep(float dt, float factor = 1.0f)
		{
			if (!data.directMove)
				return;

			Vector3 dirToUse = mainDirection;
			Vector3 newDir = dirToUse;
			bool aboveTarget = false;

			if (target != null)
			{
				Vector3 targetDistDir = (target.transform.position - transform.position);
				float dist = targetDistDir.sqrMagnitude;
				// This uses the signed x offset. It is true whenever the target is less than
				// rangeCollision ahead on x, including anywhere behind, and then the part keeps
				// its main direction and moves without physics.
				aboveTarget = targetDistDir.x < rangeCollision;
				float distAbsX = Mathf.Abs(targetDistDir.x);
				if (dist < range * range)
				{
					if (distAbsX > rangeAvoid)
					{
						newDir = (target.transform.position - transform.position).normalized;
					}
					else if (dist < rangeCollision * rangeCollision)
					{
						LormerexAPI.Events.Trigger(new BloodCellAttackPlayer());
						explode();
						return;
					}
				}

				if (aboveTarget)
				{
					newDir = dirToUse;
				}
			}

			
			if (!usePhysics || aboveTarget || rigid == null)
			{
				// attackFactor blends the main direction (0) with the target direction (1). A
				// vertical Perlin wobble scaled by perlinFactor is added after the move.
				transform.position += Vector3.Lerp(dirToUse, newDir, attackFactor).normalized * dt * factor * data.speed;
				transform.position += Vector3.up * dt * data.perlinFactor * (Mathf.PerlinNoise(transform.position.x * 0.1f, transform.position.z) - 0.5f);
			}
			else
			{
				Vector3 force = Vector3.Lerp(dirToUse, newDir, attackFactor).normalized * factor * data.speed;
				// VelocityChange by (force − velocity) × forceFactor. With forceFactor 1 the
				// velocity becomes the desired velocity in one step.
				rigid.AddForce((force-rigid.velocity) * forceFactor, ForceMode.VelocityChange);

			}
		}

		void explode()
		{
			destroy();
		}
	}//

}//LD38
