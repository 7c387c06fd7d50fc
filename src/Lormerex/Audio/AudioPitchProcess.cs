/*
 * Drives a looping spatial sound whose pitch follows how far a target moved since the previous
 * step. OnBegin starts the clip and records the position, OnStep turns the distance moved into a
 * pitch, and OnTerminate stops the source.
 */
using UnityEngine;

namespace Lormerex.Audio
{
	[System.Serializable]
	public class AudioLoopModel
	{
		public AudioClip clip;
		
		public float minPitch = .8f;
		public float maxPitch = 2f;
		public float factor = 1;
	}

	public class AudioPitchProcess : IProcess
	{
		const float SPEED_FACTOR = 20; 

		public AudioLoopModel model;
		public AudioSource source;
		public Transform target;

		/// <summary>
		/// Lerps the pitch of an audio so it depends on the speed of an object.
		/// </summary>
		/// <param name="_model">Model.</param>
		/// <param name="_source">Source.</param>
		/// <param name="_target">Target.</param>
		public AudioPitchProcess( AudioLoopModel _model, AudioSource _source, Transform _target )
		{
			model = _model;
			source = _source;
			target = _target;
		}

		Vector3 lastPos;

		public override void OnBegin()
		{
			source.clip = model.clip;
			
			source.loop = true;
			source.spatialBlend = 1f;
			source.Play();
			
			lastPos = target.position;
		}

		public override void OnStep( float dt )
		{
			Vector3 spDir = (target.position - lastPos);
			lastPos = target.position;
			
			// Distance per step, with dt not applied; for example, 0.01 units × 20 × factor 1
			// gives 0.2.
			float sp = spDir.magnitude;
			
			Pitch = sp * SPEED_FACTOR * model.factor;
		}

		public override void OnTerminate()
		{
			source.Stop();
		}

		public float Pitch
		{
			set
			{
				// Mathf.Lerp clamps its parameter to 0..1, so values above 1 hold maxPitch; with
				// the defaults, 0.2 gives 0.8 + 0.2 × 1.2 = 1.04.
				source.pitch = Mathf.Lerp( model.minPitch, model.maxPitch, value );
			}
		}
	}
}
