/*
 * A projectile that plays a hit effect on any collision and then ends itself. Hitting a blood part
 * also raises a destroyed event and destroys that part. setStartingPosition places the trails and
 * schedules removal after maxLifetime.
 */
using UnityEngine;
using System.Collections;
using LD38.Events;
using Lormerex.Fx;
using System.Collections.Generic;

namespace LD38
{
	public class BulletCell : MonoBehaviour
	{
		public Gun parent;
		public FxModel fxOnHitBloodPart = new FxModel();
		public FxModel fxOnHitDefault = new FxModel();
		public bool destroyOnHit = true;
		public List<TrailRenderer> detachOnHit = new List<TrailRenderer>();

		public float maxLifetime = 10.0f;

		private void OnEnable()
		{
			
		}

		public void setStartingPosition(Vector3 p)
		{
			foreach (var trail in detachOnHit) {
				trail.transform.SetParent (transform);
				trail.transform.position = p;
				trail.Clear ();
			}
			StartCoroutine (startEmit ());
			// autodestroy cancels this Invoke, so a bullet that has already hit something is not
			// ended again.
			Invoke ("autodestroy", maxLifetime);
		}

		IEnumerator startEmit(){
			// The trails are cleared once more at the end of the frame before emitting is turned
			// on.
			yield return new WaitForEndOfFrame ();

			foreach (var trail in detachOnHit) {
				trail.Clear ();
				trail.emitting = true;
			}
		}

		private void OnDisable()
		{
			
		}

		private void OnCollisionEnter(Collision collision)
		{
			BloodPart part = collision.collider.GetComponent<BloodPart>();
			if (part != null)
			{
				LormerexAPI.Events.Trigger(new Events.BloodPartDestroyed(part, DESTROY_CAUSE.ROBOT_KILLED));
				part.destroy();

				// The effect faces along the normal of the first contact point.
				fxOnHitBloodPart.trigger(transform.position, Quaternion.LookRotation(collision.contacts[0].normal));
				autodestroy();
			}
			else
			{
				fxOnHitDefault.trigger(transform.position, Quaternion.LookRotation(collision.contacts[0].normal));
				autodestroy();
			}
		}

		void autodestroy(){
			// With a parent Gun, the trails stop emitting and are detached before the Gun is
			// notified. Without one, the object is destroyed only when destroyOnHit is set.
			CancelInvoke ();
			if (parent != null) {
				
				foreach (var trail in detachOnHit) {
					trail.emitting = false;
					trail.transform.SetParent (null);
				}

				parent.notifyDestroyBullet (this);
			} else {
				if (destroyOnHit)
					Object.Destroy (gameObject);
			}
		}


	}
}
