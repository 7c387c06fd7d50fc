/*
 * Describes a UI message event: its text, optional image, color, audio clip, queue mode, priority
 * and whether it stays displayed. The constructor overloads fill in the text and priority, plus an
 * image, a color or both. The other fields keep their defaults unless they are set directly.
 */
using System;
using RSG;
using UnityEngine;

namespace Lormerex.UI.Evt
{

	[Serializable]
	public class GameMessage : IEvent {

		public enum QUEUE_MODE{
			REPLACE,
			ENQUEUE
		}

		public string message;
		public Sprite image;
		public Color color;
		public QUEUE_MODE queueMode;

		public bool stayDisplayed;
		public int priority;

		public AudioClip AudioClip;

		public GameMessage(){
		}

		public GameMessage( string _message, int _priority = 0 ){
			message = _message;
			priority = _priority;
		}

		public GameMessage( string _message, Sprite _image, int _priority = 0 ){
			message = _message;
			image = _image;
			priority = _priority;
		}

		public GameMessage( string _message, Color _color, int _priority = 0 ){
			message = _message;
			color = _color;
			priority = _priority;
		}

		public GameMessage( string _message, Sprite _image, Color _color, int _priority = 0 ){
			message = _message;
			image = _image;
			color = _color;
			priority = _priority;
		}

	}

}
