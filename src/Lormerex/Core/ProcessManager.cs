using System.Collections.Generic;

namespace Lormerex.Core
{
	public class ProcessManager
	{
		List<IProcess> processes = new List<IProcess>();

		public void launchProcess(IProcess process)
		{
			process.OnBegin();
			processes.Add(process);
		}

		/// <summary>
		/// Steps the processes running before this call; one launched during the step starts
		/// stepping on the next call.
		/// </summary>
		public void doStep(float dt)
		{
			foreach (IProcess p in processes.ToArray())
			{
				if (!p.IsFinished) p.OnStep(dt);
			}
			processes.RemoveAll(p => p.IsFinished);
		}

		public void deleteAllProcess()
		{
			processes.Clear();
		}
	}
}
