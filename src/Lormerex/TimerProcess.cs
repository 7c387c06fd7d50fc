/*
 * Waits until the accumulated step time exceeds a duration and then terminates, optionally storing
 * a callback in onEndDelegate; it changes nothing else.
 */
using UnityEngine;

namespace Lormerex
{
	public class TimerProcess : IProcess {

		public float t;
		public float duration = 1f;

		public TimerProcess( float _duration = 1f){
			duration = _duration;
		}

		public TimerProcess( float _duration, OnProcessFinished _callback){
			duration = _duration;
			onEndDelegate = _callback;
		}

		public override void OnBegin()
		{

		}

		public override void OnStep( float dt ){
			t += dt;
			if( t > duration ){
				Terminate();				
			}
		}


	}

}
