/*
 * Tracks the cooldown of one ability. cast puts it in RELOAD with the ability's reload time, and
 * each OnStep subtracts the frame time until the timer reaches zero and the state returns to
 * READY.
 */
using UnityEngine;

namespace LD38
{
	namespace Proc
	{
		public class AbillityProcess : Lormerex.IProcess {
			public AbilityManager parent;
			public Ability ability;
			public AbilityState state;
			float timer;


			public AbillityProcess(AbilityManager _parent, Ability _ability)
			{
				parent = _parent;
				ability = _ability;
			}

			public override void OnStep (float dt)
			{
				if (state == AbilityState.RELOAD)
				{
					timer -= dt;
					if (timer <= 0)
					{
						state = AbilityState.READY;
					}
				}
			}

			public bool isReady()
			{
				return state == AbilityState.READY;
			}

			/// <summary>
			/// The current state is not checked here, so callers test isReady first.
			/// </summary>
			public void cast()
			{
				state = AbilityState.RELOAD;
				timer = ability.data.timeReload;
			}

		}

	}//Proc


}//LD38
