/*
 * Eases a Transform toward a target position, and optionally a rotation, one OnStep at a time.
 * Each step closes a fraction dt * speed of the remaining gap. Once the position is within the
 * tolerance, the process terminates and OnTerminate snaps to the exact target.
 */
using UnityEngine;
namespace Lormerex {
	public class LerpToProcess : IProcess {
		public float t = 0;
		public float speed = 1.0f;

		float sqrTolerance = 0.01f;

		Transform transported;
		Vector3 targetPos;
		Quaternion targetRot;

		bool isDoingRotation;

		public LerpToProcess(Transform _transported, Vector3 _targetPos, float _duration = 1.0f ) {
			this.transported = _transported;
			this.targetPos = _targetPos;
			// Duration only sets the rate. With duration 1 and dt 0.1, each step covers 10% of the
			// gap left. Once dt * speed reaches 1, Lerp clamps and lands on the target in one
			// step.
			this.speed = 1.0f / _duration;
		}

		public LerpToProcess(Transform _transported, Vector3 _targetPos, Quaternion _targetRot, float _duration = 1.0f ) {
			this.transported = _transported;
			this.targetPos = _targetPos;
			this.targetRot = _targetRot;
			this.speed = 1.0f / _duration;

			this.isDoingRotation = true;
		}
		public override void OnBegin () {
		
		}

		public float Tolerance {
			set { 
				this.sqrTolerance = value * value;	
			}
		}
		public override void OnStep (float dt) {
			this.t += dt;

			this.transported.transform.position = Vector3.Lerp ( this.transported.transform.position, this.targetPos,dt * this.speed);

			if ((this.transported.transform.position - this.targetPos).sqrMagnitude < this.sqrTolerance) {
				this.Terminate ();
			}

			if (this.isDoingRotation) {
				this.transported.transform.rotation = Quaternion.Lerp ( this.transported.transform.rotation, this.targetRot,dt * this.speed);
				
			}

		}

		public override void OnTerminate () {
			this.transported.transform.position = targetPos;
			if (this.isDoingRotation) {
				this.transported.transform.rotation = this.targetRot;
			}
		}

	}
}
