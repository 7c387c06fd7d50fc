/*
 * Terminates itself once the stepped time reaches delay. The second constructor also stores an end
 * delegate in onEndDelegate.
 */
using UnityEngine;
namespace Lormerex.Proc {
	public class TimedEvent : IProcess {
		public float delay;

		protected float timeSinceBegin;
		public TimedEvent( float _delay) {
			this.delay = _delay;
		}
		public TimedEvent( float _delay, OnProcessFinished _endDelegate ) {
			this.delay = _delay;
			this.onEndDelegate = _endDelegate;
		}
		public float TimeSinceBegin {
			get{ return this.timeSinceBegin; }
		}

		public float TimeSinceBeginNormalized {
			// For example, delay 2 after 0.5 seconds gives 0.25. The last step can push the value
			// past 1.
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
