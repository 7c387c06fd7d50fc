using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Lormerex.Core;
using Lormerex.Util;
using Lormerex.Helpers;


namespace Lormerex.Audio
{
	[System.Serializable]
	public class AudioConfig
	{
		[Range(0,1)]
		public float musicVolume = 1f;
		[Range(0,1)]
		public float soundVolume = 1f;
		public float minDistance = 10;
		public float maxDistance = 500;
	}


	/// <summary>
	/// Event-driven sound and music player. Sound volume drives the global listener, music volume
	/// only the music source.
	/// </summary>
	public class AudioManager : MonoBehaviour
	{
		#region Inspector fields
		[Header("Music")]
		[SerializeField]AudioSource musicSource;
		Transform anchorSounds;
		Coroutine musicRoutine;
		
		[Header("General")]
		[SerializeField]AudioConfig config = new AudioConfig();
		[SerializeField]List<AudioClip> MusicAtStart = new List<AudioClip>();
		#endregion

		#region Lifecycle
		void Start ()
		{
			// Spawned sound effects are parented here.
			anchorSounds = gameObject.GetOrCreateChild("Sounds").transform;

			if(musicSource == null)
			{
				GameObject goMusic = new GameObject("Music");
				goMusic.transform.SetParent(transform);
				musicSource = goMusic.GetOrCreateComponent<AudioSource>();
			}

			// Starts a random start-list track with a ten-second fade.
			SwitchMusic();
		}

		void Awake()
		{
			ReadConfigFromFile(GlobalPath.Config+"audio");
		}

		void OnEnable()
		{
			App.get.Events.AddListener<Evt.PlaySound>( onPlay2DSound );
			App.get.Events.AddListener<Evt.PlaySoundDelayed>( onPlay2DSoundDelayed );
			App.get.Events.AddListener<Evt.PlayMusic>( onPlayMusic );
			App.get.Events.AddListener<Evt.PlaySound3D>( onPlay3DSound );
			App.get.Events.AddListener<Evt.SwitchMusic>( onSwitchMusic );
			App.get.Events.AddListener<Evt.SetMusicVolume>( onSetMusicVolume );
			App.get.Events.AddListener<Evt.SetSoundVolume>( onSetSoundVolume );
		}

		void OnDisable()
		{
			// Config is written on every disable, before the listeners are removed.
			SaveConfigToFile(GlobalPath.Config+"audio");

			App.get.Events.RemoveListener<Evt.PlaySound>( onPlay2DSound );
			App.get.Events.RemoveListener<Evt.PlaySoundDelayed>( onPlay2DSoundDelayed );
			App.get.Events.RemoveListener<Evt.PlayMusic>( onPlayMusic );
			App.get.Events.RemoveListener<Evt.PlaySound3D>( onPlay3DSound );
			App.get.Events.RemoveListener<Evt.SwitchMusic>( onSwitchMusic );
			App.get.Events.RemoveListener<Evt.SetMusicVolume>( onSetMusicVolume );
			App.get.Events.RemoveListener<Evt.SetSoundVolume>( onSetSoundVolume );

			// Deactivating the object stops the fade coroutine, so its handle goes with it.
			if(!gameObject.activeInHierarchy)
				musicRoutine = null;
		}
		#endregion

		#region Public API
		/// <summary>
		/// Gets or sets music volume. Setting it through here applies
		/// the volume immediately.
		/// </summary>
		/// <value>The music volume.</value>
		public float MusicVolume
		{
			get { return config.musicVolume; }
			set
			{
				config.musicVolume = value;
				applyConfig();
			}
		}

		/// <summary>
		/// Gets or sets sound volume. Setting it through here applies
		/// the volume immediately.
		/// </summary>
		/// <value>The sound volume.</value>
		public float SoundVolume
		{
			get { return config.soundVolume; }
			set
			{
				config.soundVolume = value;
				applyConfig();
			}
		}

		/// <summary>
		/// Save the audio configuration to file.
		/// </summary>
		public void SaveConfigToFile(string path)
		{
			string jsonContent = JsonUtility.ToJson(config);
			FileUtil.touchDirectory(path);
			FileUtil.exportStringToFile(path, jsonContent);
		}

		/// <summary>
		/// Read sound configuration from file.
		/// </summary>
		public void ReadConfigFromFile(string path)
		{
			if(FileUtil.fileExist(path))
			{
				string jsonContent = FileUtil.readFromFile(path);
				// A parse replaces the whole config, including distances, then applies it.
				config = JsonUtility.FromJson<AudioConfig>(jsonContent);
				applyConfig();
			}
		}
		#endregion

		#region Implementation

		void applyConfig()
		{
			// Sound volume is applied through the global listener, so it also scales the music
			// source.
			AudioListener.volume = config.soundVolume;

			if(musicSource != null)
			{
				musicSource.volume = config.musicVolume;
			}
		}

		/// <summary>
		/// Switchs the music.
		/// This switches music from a list of music already set in the inspector.
		/// </summary>
		public void SwitchMusic()
		{
			if( MusicAtStart.Count > 0 )
			{
				PlayMusic( MusicAtStart[ UnityEngine.Random.Range(0,MusicAtStart.Count)],10 );
			}
		}

		/// <summary>
		/// Play the specified music and fade other music if needed.
		/// </summary>
		/// <param name="clip">Music.</param>
		public void PlayMusic( AudioClip clip, float timeTransition=10f )
		{
			// A request made while a fade is running is dropped, not queued.
			if(musicRoutine == null)
				musicRoutine = StartCoroutine( FadeMusicCoroutine(clip,timeTransition) );
		}

		/// <summary>
		/// Plays a non-spatialized sound.
		/// </summary>
		/// <param name="clip">Clip.</param>
		/// <param name="volume">Volume.</param>
		public void Play2DSound( AudioClip clip, float volume )
		{
			if( clip == null ) { return; }

			GameObject go = new GameObject("SoundFx");
			go.transform.SetParent(anchorSounds);
			// The object is removed half a second after the clip length.
			go.AddComponent<Helpers.Temporary>().duration = clip.length+0.5f;

			AudioSource source = go.gameObject.GetOrCreateComponent<AudioSource>();

			source.clip = clip;
			source.volume = volume;
			// spatialBlend 0 makes it fully 2D; the distance settings then have no audible effect.
			source.spatialBlend = 0;
			source.reverbZoneMix = 0;
			source.minDistance = config.minDistance;
			source.maxDistance = config.maxDistance;
			source.Play();
		}

		public void onPlay2DSoundDelayed( Evt.PlaySoundDelayed evt )
		{
			StartCoroutine( playSoundDelayedRoutine(evt.clip,evt.volume,evt.delay));
		}
		IEnumerator playSoundDelayedRoutine( AudioClip clip, float volume, float delay )
		{
			yield return new WaitForSeconds(delay);
			Play2DSound(clip,volume);
		}

		/// <summary>
		/// Plays a sound at given world position, if createNewObj is set a new object
		/// for the audio source is created.
		/// </summary>
		/// <param name="clip">Clip.</param>
		/// <param name="volume">Volume.</param>
		/// <param name="pos">Position.</param>
		/// <param name="createNewObj">If set to <c>true</c> create new object for the audio source.</param>
		/// <param name="_obj">Object which the sours is attached to.</param>
		public void Play3DSound( AudioClip clip, float volume, Vector3 pos, bool createNewObj, Transform _obj )
		{
			if( clip == null ) { return; }

			GameObject go;
			if(createNewObj)
			{
				go = new GameObject("SoundFx");
				go.transform.SetParent(anchorSounds);
				go.transform.position = pos;
				go.AddComponent<Helpers.Temporary>().duration = clip.length+0.5f;
			}
			else
			{
				if(_obj != null)
				{
					go = _obj.gameObject;
				}
				else
				{
					// Without a new object or a target transform there is nowhere to play, so the
					// sound is skipped.
					return;
				}
			}

			// Reuses an existing source on the target, so a new clip cuts off whatever it was
			// playing.
			AudioSource source = go.gameObject.GetOrCreateComponent<AudioSource>();

			source.clip = clip;
			source.volume = volume;
			source.spatialBlend = 1f;
			source.minDistance = config.minDistance;
			source.maxDistance = config.maxDistance;
			source.reverbZoneMix = 0f;
			source.rolloffMode = AudioRolloffMode.Logarithmic;
			source.Play();
		}
		#endregion

		#region Events
		void onSetMusicVolume( Evt.SetMusicVolume evt )
		{
			config.musicVolume = evt.volume;
			applyConfig();
		}

		void onSetSoundVolume( Evt.SetSoundVolume evt )
		{
			config.soundVolume = evt.volume;
			applyConfig();
		}

		void onPlay2DSound( Evt.PlaySound evt )
		{
			Play2DSound( evt.clip, evt.volume );
		}

		void onPlayMusic( Evt.PlayMusic evt )
		{
			PlayMusic( evt.clip, evt.timeTransition );
		}

		void onPlay3DSound( Evt.PlaySound3D evt )
		{
			Play3DSound( evt.clip, evt.volume, evt.Position, evt.createNewObj, evt.transform );
		}

		void onSwitchMusic( Evt.SwitchMusic evt )
		{
			SwitchMusic();
		}
		#endregion

		#region Coroutines
		IEnumerator FadeMusicCoroutine( AudioClip clip, float timeTransition )
		{
			WaitForEndOfFrame wait = new WaitForEndOfFrame();
			// Volume changes by 1/timeTransition per second; 10 seconds gives 0.1 per second, so a
			// full fade from 1 to 0 takes 10 seconds. Zero or a negative value falls back to 1000
			// per second, a switch within a frame each way.
			float delta = (timeTransition>0) ? 1f/timeTransition : 1000f;

			// Fades the current volume down to zero, one step per frame.
			for(float f=musicSource.volume;f > 0;)
			{
				musicSource.volume = f;
				yield return wait;
				f -= delta*Time.deltaTime;
			}

			musicSource.volume = 0;
			musicSource.Stop();
			musicSource.clip = clip;
			musicSource.Play();

			// Fades back up to the configured music volume, then snaps to it exactly.
			for(float f=musicSource.volume;f < MusicVolume;)
			{
				musicSource.volume = f;
				yield return wait;
				f += delta*Time.deltaTime;
			}
			musicSource.volume = MusicVolume;

			// Clearing this lets the next PlayMusic call start a new fade.
			musicRoutine = null;
		}
		#endregion
	}
}
