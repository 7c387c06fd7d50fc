/*
 * Counts dt from OnBegin and terminates itself once the total reaches delay.
 */
using UnityEngine;
namespace Lormerex.Proc {
	public class TimerProcess : IProcess {
		public float delay;

		protected float timeSinceBegin;
		public TimerProcess( float _delay ) {
			this.delay = _delay;
		}

		public float TimeSinceBegin {
			get{ return this.timeSinceBegin; }
		}

		public float TimeSinceBeginNormalized {
			// Progress as a fraction of delay: 1.5 of 3 seconds gives 0.5. A zero delay divides by
			// zero.
			get { return this.timeSinceBegin / this.delay; }
		}

		public override void OnBegin () {
			this.timeSinceBegin = 0;
		}

		public override void OnStep (float dt) {
			this.timeSinceBegin += dt;
			if (this.timeSinceBegin >= this.delay) {
				this.Terminate ();
			}
		}

	}

}
