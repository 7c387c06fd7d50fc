/*
 * Message objects posted through the event system to request sounds, music changes and volume
 * changes. Each carries only the data its handler reads, and volume stays 1 where a constructor
 * does not set it.
 */
using UnityEngine;
using Lormerex.Core;

namespace Lormerex.Audio.Evt
{
	public class PlaySound : IEvent
	{
		public AudioClip clip;
		public float volume = 1f;

		public PlaySound( AudioClip _clip )
		{
			clip = _clip;
		}

		public PlaySound( AudioClip _clip, float _volume )
		{
			clip = _clip;
			volume = _volume;
		}
		
	}

	/// <summary>
	/// Adds a delay to PlaySound's clip and volume; the audio handler waits this many seconds with
	/// WaitForSeconds before playing.
	/// </summary>
	public class PlaySoundDelayed : PlaySound
	{
		public float delay;

		public PlaySoundDelayed( AudioClip _clip, float _volume, float _delay ):base(_clip,_volume)
		{
			delay = _delay;
		}
	}

	public class SetSoundVolume : IEvent
	{
		public float volume = 1f;

		public SetSoundVolume( float _volume )
		{
			volume = _volume;
		}
	}

	public class SetMusicVolume : IEvent
	{
		public float volume = 1f;

		public SetMusicVolume( float _volume )
		{
			volume = _volume;
		}
	}

	public class SwitchMusic : IEvent
	{
		public SwitchMusic()
		{
		}
	}

	public class PlayMusic : IEvent
	{

		public AudioClip clip;
		/// <summary>
		/// Transition used when the one-argument constructor gives only a clip.
		/// </summary>
		public float timeTransition = 1f;
		
		public PlayMusic (AudioClip _clip )
		{
			clip = _clip;
		}

		public PlayMusic (AudioClip _clip, float _timeTransition )
		{
			clip = _clip;
			timeTransition = _timeTransition;
		}
	}


	public class PlaySound3D : IEvent
	{
		public AudioClip clip;
		public Transform transform;
		/// <summary>
		/// Private fallback point; only the Vector3 constructor fills it, and callers read it
		/// through Position.
		/// </summary>
		Vector3 pos;
		public bool createNewObj;
		public float volume = 1f;

		public PlaySound3D (AudioClip _clip, Transform _transform )
		{
			clip = _clip;	
			transform = _transform;
		}

		public PlaySound3D (AudioClip _clip, Transform _transform, float _volume )
		{
			clip = _clip;	
			transform = _transform;
			volume = _volume;
		}

		/// <summary>
		/// The only constructor that leaves transform null, so Position returns the given point.
		/// </summary>
		public PlaySound3D (AudioClip _clip, Vector3 _position, float _volume, bool _createNewObj )
		{
			clip = _clip;	
			pos = _position;
			volume = _volume;
			createNewObj = _createNewObj;
		}

		public PlaySound3D (AudioClip _clip, Transform _transform, bool _createNewObj )
		{
			clip = _clip;	
			transform = _transform;
			createNewObj = _createNewObj;
		}

		public PlaySound3D (AudioClip _clip, Transform _transform, float _volume, bool _createNewObj )
		{
			clip = _clip;	
			transform = _transform;
			volume = _volume;
			createNewObj = _createNewObj;
		}

		/// <summary>
		/// Prefers the transform's position, read at the moment of the call, so a moving object
		/// gives its current place; otherwise it returns pos, which stays Vector3.zero unless the
		/// Vector3 constructor set it.
		/// </summary>
		public Vector3 Position
		{
			get
			{
				if(transform != null)
				{
					return transform.position;
				}
				else
				{
					return pos;
				}
			}
		}
	}


}
