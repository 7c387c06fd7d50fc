namespace Lormerex
{
	public delegate void OnProcessFinished(IProcess process);

	/// <summary>
	/// Base class of processes run by the ProcessManager: OnBegin once, then OnStep each step until
	/// Terminate or Cancel ends it.
	/// </summary>
	public abstract class IProcess
	{
		protected OnProcessFinished onEndDelegate;

		public bool IsFinished { get; private set; }

		public virtual void OnBegin() { }
		public virtual void OnStep(float dt) { }
		public virtual void OnTerminate() { }

		public void Terminate()
		{
			if (IsFinished) return;
			IsFinished = true;
			OnTerminate();
			if (onEndDelegate != null) onEndDelegate(this);
		}

		/// <summary>
		/// Ends the process without OnTerminate nor the end delegate.
		/// </summary>
		public void Cancel()
		{
			IsFinished = true;
		}
	}
}
