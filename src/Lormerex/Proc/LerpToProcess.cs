/*
 * Moves a Transform toward targetPos, and toward targetRot when the rotating constructor was used,
 * as a stepped process. Every OnStep lerps from the current pose by dt * speed, so the object
 * slows as it nears the goal. Coming within tolerance terminates the process, and OnTerminate
 * places it exactly on target.
 */
using UnityEngine;

namespace Lormerex.Proc {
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
				// Stored squared so it can be compared with sqrMagnitude; a tolerance of 0.1
				// becomes 0.01.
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
