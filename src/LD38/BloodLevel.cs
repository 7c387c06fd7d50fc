/*
 * An asset that pairs a music clip with the blood settings for one level.
 */
using UnityEngine;

namespace LD38
{
	[CreateAssetMenu]
	public class BloodLevel : ScriptableObject
	{
		public AudioClip music;
		public BloodManagerData blood = new BloodManagerData();
		
	}

}//LD38
