using System.Collections.Generic;
using UnityEngine;
using LD38.Proc;

namespace LD38
{
	/// <summary>
	/// Runs one reload process per ability and casts an ability when it is ready.
	/// </summary>
	public class AbilityManager : MonoBehaviour
	{
		public List<Ability> abilities = new List<Ability>();
		List<AbillityProcess> processes = new List<AbillityProcess>();

		void Start()
		{
			foreach (Ability ability in abilities)
			{
				AbillityProcess process = new AbillityProcess(this, ability);
				processes.Add(process);
				LormerexAPI.Process.launchProcess(process);
			}
		}

		public void castAbility(int index)
		{
			AbillityProcess process = processes[index];
			if (!process.isReady())
				return;
			process.ability.Activate();
			process.cast();
		}
	}
}
