/*
 * Calls its delegate, passing itself, every delay seconds and never terminates itself. TickCount,
 * read inside the delegate, still excludes the current tick.
 */
namespace Lormerex.Proc {
	/*Tick multiple times*/
	public class TickerEvent : IProcess {
		public float delay;

		protected float timeSinceBegin;
		protected float timeSinceTick;

		OnProcessFinished tickDelegate;
		int tickCount;
		public TickerEvent( float _delay, OnProcessFinished _tickDelegate) {
			this.delay = _delay;
			this.tickDelegate = _tickDelegate;
		}
		public float TimeSinceBegin {
			get{ return this.timeSinceBegin; }
		}

		public int TickCount {
			get { return this.tickCount;}
		}
			
		public override void OnBegin () {
			this.timeSinceBegin = 0;
			this.timeSinceTick = 0;
			this.tickCount = 0;
		}

		public override void OnStep (float dt) {
			this.timeSinceBegin += dt;
			this.timeSinceTick += dt;
			if (this.timeSinceTick >= this.delay) {
				this.tickDelegate (this);
				this.tickCount++;
				// Keeping the remainder avoids drift, but only one tick fires per step. Delay 0.1
				// and dt 0.35 give one tick with 0.25 left over.
				this.timeSinceTick -= this.delay;
			}
		}

	}

}
