/*
 * Holds the shared state for interpolation processes: elapsed time, duration, a typed origin and
 * target, and an optional curve that subclasses apply when stepping.
 */
using UnityEngine;

namespace Lormerex
{
	public class LerpProcess<T> : IProcess {

		protected float t;
		protected float duration = 1f;
		protected float sqrTolerance = 0.01f;
		protected T origin;
		protected T target;
		protected AnimationCurve animCurve;

		public LerpProcess( T _origin, T _target, float _duration = 1f){
			origin = _origin;
			target = _target;
			duration = _duration;
		}

		public LerpProcess( T _origin, T _target, float _duration, AnimationCurve _animCurve){
			origin = _origin;
			target = _target;
			duration = _duration;
			animCurve = _animCurve;
		}

		public float Tolerance{
			set{
				// Stores the squared tolerance, so 0.1 becomes 0.01.
				sqrTolerance = value * value;
			}
		}

	}

}
