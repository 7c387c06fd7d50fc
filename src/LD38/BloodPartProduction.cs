/*
 * Spawn settings for one prefab. The chance and the minimum infected rate are limited to 0–1 in
 * the inspector.
 */
using UnityEngine;
using Lormerex.Fx;

namespace LD38
{
	[System.Serializable]
	public class BloodPartProduction
	{
		public BloodPart prefab;
		public float timeOffset;

		public int count = 10;

		[Range(0, 1)]
		public float perCentChance = 1.0f;

		[Range(0, 1)]
		public float infectedRateMin = 0.05f;
	}

}//LD38
