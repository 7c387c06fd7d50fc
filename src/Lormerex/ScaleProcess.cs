/*
 * Two processes animate a transform's uniform scale over a duration, reading the factor from an
 * animation curve at the elapsed fraction. One grows from zero and finishes at one. The other
 * starts at one and finishes at zero.
 */
using UnityEngine;

namespace Lormerex
{
	public class ScaleUpProcess : IProcess
	{
		float t;
		float duration = 1f;
		Transform transported;
		AnimationCurve scaleCurve;

		public ScaleUpProcess( Transform _target, float _duration, AnimationCurve _scaleCurve ) 
		{
			transported = _target; 
			duration = _duration; 
			scaleCurve = _scaleCurve;
		}

		public override void OnBegin()
		{
			transported.localScale = Vector3.zero;
		}

		public override void OnStep( float dt )
		{
			t += dt;
			float f = t / duration;
			// Terminate is called before the scale is set, so this last step still evaluates and
			// applies the curve at f, which may be past 1.
			if( f >= 1 ){
				Terminate();
			}
			// The curve gives the scale factor directly: a value of 0.5 halves every axis.
			float scaleFactor = scaleCurve.Evaluate( f ); 
			transported.localScale = Vector3.one * scaleFactor;
		}

		public override void OnTerminate()
		{
			transported.localScale = Vector3.one;
		}		
	}

	public class ScaleDownProcess : IProcess
	{
		float t;
		float duration = 1f;
		Transform transported;
		AnimationCurve scaleCurve;

		public ScaleDownProcess( Transform _target, float _duration, AnimationCurve _scaleCurve ) 
		{
			transported = _target; 
			duration = _duration; 
			scaleCurve = _scaleCurve;
		}

		public override void OnBegin()
		{
			transported.localScale = Vector3.one;
		}

		public override void OnStep( float dt )
		{
			t += dt;
			float f = t / duration;
			if( f >= 1 ){
				Terminate();
			}
			float scaleFactor = scaleCurve.Evaluate( f ); 
			transported.localScale = Vector3.one * scaleFactor;
		}

		public override void OnTerminate()
		{
			transported.localScale = Vector3.zero;
		}		
	}

}
