using System.Collections.Generic;
using UnityEngine;

namespace LD38
{
	[CreateAssetMenu]
	public class StageLibrary : ScriptableObject
	{
		public List<Gameplay> stages = new List<Gameplay>();
	}
}
