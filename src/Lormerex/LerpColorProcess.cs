/*
 * Fades a material's alpha from origin to target over a duration, optionally reshaped by a curve,
 * and writes it on begin, on each step and on termination.
 */
using UnityEngine;

namespace Lormerex
{
	public class LerpColorProcess : LerpProcess< float >{

		Color c;
		Material mat;

		public LerpColorProcess( Material _mat, float _origin, float _target, float _duration = 1f) : base( _origin, _target, _duration)
		{
			mat = _mat;
			c = mat.color;
		}

		public override void OnBegin()
		{
			setValue( 0 );
		}

		public override void OnStep( float dt ){
			t += dt;
			float f = t / duration;
			if (animCurve != null) {
				f = animCurve.Evaluate(f);
			}
			setValue( f );
			if( f >= 1){
				Terminate();				
			}
		}

		public override void OnTerminate()
		{
			setValue( 1 );
		}

		protected virtual void setValue( float f)
		{
			// Only alpha is blended, and linearly: origin 0, target 1 and f 0.25 give 0.25.
			c.a = ( 1f - f ) * origin + f * target;
			mat.color = c;
		}
	}

}
