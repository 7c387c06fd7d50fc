/*
 * Eases a source's volume and pitch toward targets mapped from a normalized input; each call
 * closes a tenth of the gap.
 */
using UnityEngine;
namespace Lormerex.Audio
{
	[System.Serializable]
	public class FxSoundLoop
	{
		public AudioSource source;
		public Vector2 volume = Vector2.up;
		public Vector2 pitch = Vector2.one;

		public void setVolumeNorm( float val )
		{
			if(source == null) { return; }

			// With range 0..1, val 0.5 and current volume 0.1, the target is 0.5 and the new
			// volume is 0.14.
			source.volume += 0.1f*(Mathf.Lerp( volume.x, volume.y, val )-source.volume);
		}

		public void setPitchNorm( float val )
		{
			if(source == null) { return; }
			
			source.pitch += 0.1f*(Mathf.Lerp( pitch.x, pitch.y, val )-source.pitch);
		}

		public void setVolume( float val )
		{
			if(source == null) { return; }
			
			source.volume = val;
		}
	}
}
