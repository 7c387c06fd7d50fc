/*
 * Scales a transform from an origin local scale to a target local scale over a duration,
 * optionally reshaped by an animation curve. OnBegin snaps to the origin scale, and each OnStep
 * lerps by the elapsed-time fraction. OnTerminate snaps to the target, so the final scale is
 * exact.
 */
using UnityEngine;

namespace Lormerex
{
	public class LerpScaleProcess : IProcess {

		public float t;
		public float duration = 1f;
		private float sqrTolerance = 0.01f;
		private Transform transported;
		private Vector3 originScale;
		private Vector3 targetScale;
		private AnimationCurve animCurve;

		public LerpScaleProcess( Transform _transported, Vector3 _originScale, Vector3 _targetScale, float _duration = 1f){
			transported = _transported;
			originScale = _originScale;
			targetScale = _targetScale;
			duration = _duration;
		}

		public LerpScaleProcess( Transform _transported, Vector3 _originScale, Vector3 _targetScale, float _duration, AnimationCurve _animCurve){
			transported = _transported;
			originScale = _originScale;
			targetScale = _targetScale;
			duration = _duration;
			animCurve = _animCurve;
		}

		public override void OnBegin()
		{
			transported.transform.localScale = originScale;
		}

		public override void OnStep( float dt ){
			t += dt;
			float f = t / duration;
			if (animCurve != null) {
				f = animCurve.Evaluate(f);
			}
			transported.transform.localScale = Vector3.Lerp (originScale, targetScale, f);

			// The end is decided by elapsed time, not by the curved value, so a curve that
			// overshoots or undershoots still finishes on schedule.
			if( t >= duration ){
				Terminate();				
			}
		}

		public override void OnTerminate()
		{
			transported.transform.localScale = targetScale;
		}

		public float Tolerance{
			set{
				sqrTolerance = value * value;
			}
		}

	}



}
