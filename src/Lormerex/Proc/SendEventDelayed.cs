/*
 * Enqueues a stored event on the app's event queue when its TimedEvent delay ends.
 */
using UnityEngine;


namespace Lormerex.Proc {
	public class SendEventDelayed : TimedEvent {
		IEvent evt;
		public SendEventDelayed(IEvent _evt, float _delay) :base( _delay) {
			this.evt = _evt;
		}

		public override void OnTerminate () {
			App.get.Events.Enqueue (this.evt);
		}

	}

}
