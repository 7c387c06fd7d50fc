/*
 * Enqueues the same event every delay seconds. Given a positive count, it terminates after that
 * many sends. With the default of -1, or any count of zero or below, it never terminates itself.
 * Overshoot past delay is dropped at each send.
 */
using UnityEngine;
namespace Lormerex.Proc {
	public class SendEventTicked : TimedEvent {
		IEvent evt;
		public SendEventTicked(IEvent _evt, float _delay) :base( _delay) {
			this.evt = _evt;
		}
		public SendEventTicked(IEvent _evt, float _delay, int count): this(_evt,_delay) {
			this.tickCount = count;
		}

		int tickCount = -1;

		public override void OnStep (float dt) {
			
			this.timeSinceBegin += dt;
			if (this.timeSinceBegin >= this.delay) {
				this.timeSinceBegin = 0;

				this.sendEvent ();
			
				if (this.tickCount > 0 ) {
					this.tickCount -= 1;
					if (this.tickCount <= 0) {
						this.Terminate ();
					}	
				}
			}
		}

		void sendEvent() {
			App.get.Events.Enqueue (this.evt);
		}
	}

}
