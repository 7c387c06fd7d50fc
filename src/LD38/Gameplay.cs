/*
 * An asset describing one playable song: display text and image, music with credits, a difficulty
 * from 1 to 5, tempo settings, blood speeds and a list of blood productions.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace LD38
{

[CreateAssetMenu]
public class Gameplay : ScriptableObject {

	[Header("General")]
	public string title;
	[Multiline]
	public string description;
	public Sprite image;

	[Header("Config")]
	public AudioClip music;
	public string musicTitle;
	public string musicAuthor;

	[Header("Blood")]
	public bool overrideBloodData = false;

	[Header("General")]
	[Range(1,5)] public int difficulty = 1;
	public bool useSongDuration = true;
	private float timeMax = 3 * 60;
	public int bpm = 100;
	public int beatFactor = 4;

	public Vector2 humanPoint = Vector2.zero;

	//Blood
	public float bloodMinSpeed = 1;
	public float bloodMaxSpeed = 1;
	public List<BloodPartProduction> bloodProds = new List<BloodPartProduction>();

	/// <summary>
	/// Returns the music clip's length when useSongDuration is on and a clip is set. Otherwise it
	/// returns the fixed 180 seconds.
	/// </summary>
	public float TimeMax
	{
		get
		{
			if (useSongDuration && music != null)
				return music.length;
			return timeMax;
		}
	}

}//Gameplay

}//LD38
