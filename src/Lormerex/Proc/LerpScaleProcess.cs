/*
 * Animates a Transform's localScale from originScale to targetScale over duration seconds. OnBegin
 * sets the start scale. Each step computes progress p = t / duration, optionally reshaped by the
 * animation curve, and lerps between the two scales. Once t reaches duration, it snaps to
 * targetScale and terminates.
 */
using UnityEngine;
using UnityEngine.Events;
namespace Lormerex.Proc {
	public class LerpScaleProcess : IProcess {

		public float t = 0;
		public float duration= 1.0f;
	
		Transform transported;
		Vector3 originScale;
		Vector3 targetScale;

		AnimationCurve animCurve;

		float sqrTolerance = 0.01f;

		public LerpScaleProcess(Transform _transported, Vector3 _originScale, Vector3 _targetScale,float _duration = 1.0f ) {
			this.transported = _transported;
			this.originScale = _originScale;
			this.targetScale = _targetScale;
			this.duration = _duration;
		}

		public LerpScaleProcess(Transform _transported, Vector3 _originScale, Vector3 _targetScale,float _duration, AnimationCurve _animCurve ) {
			this.transported = _transported;
			this.originScale = _originScale;
			this.targetScale = _targetScale;
			this.duration = _duration;
			this.animCurve = _animCurve;

		}
		public override void OnBegin () {
			this.transported.transform.localScale = this.originScale;
		
		}

		public float Tolerance {
			set { 
				this.sqrTolerance = value * value;	
			}
		}
		public override void OnStep (float dt) {
			t += dt;

			//Did destroy obj 
			if (this.transported ==  null) {
				this.Cancel ();
				return;
			}
			// For example, duration 2 and t 0.5 give p 0.25. Vector3.Lerp clamps p to 0..1, so
			// curve values outside that range add nothing.
			float p = t / this.duration;
			if (animCurve != null) {
				p = animCurve.Evaluate (p);
			}

			transported.transform.localScale = Vector3.Lerp (this.originScale, this.targetScale, p);

			if(t >= this.duration) {
				transported.transform.localScale = this.targetScale;
				this.Terminate ();
			}

		}

		public override void OnTerminate () {
		}

	}


}
