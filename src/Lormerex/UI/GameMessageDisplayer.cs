/*
 * Listens for GameMessage events and shows them one at a time, each for a fixed duration, through
 * a view, an animator flag, sounds and a root object. In enqueue mode the listener appends to a
 * bounded queue. Otherwise it clears the queue and restarts the display routine. A single
 * coroutine pulls the oldest waiting message, shows it, waits, then hides it. Enabling registers
 * the listener and starts the routine; disabling unregisters it and stops every coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

using System.Collections;
using System.Collections.Generic;

using Lormerex.UI.Evt;

namespace Lormerex.UI
{

	public class GameMessageDisplayer : MonoBehaviour {

		[Header("Config")]
		public bool enqueueMessage;

		[Header("References")]
		public GameObject root;
		public Animator animator;
		public AudioSource audioAppear;
		public AudioSource audioDisappear;

		public List<GameMessage> nextMessages = new List<Lormerex.UI.Evt.GameMessage>();

		GameMessage currentMessage;
		public float messageDuration = 4f;
		public int maxMessageQueue = 3;
		public string animatorKey = "visible";

		public GameMessageDisplayerView view = new GameMessageDisplayerView();

		void Start(){
			stopShowingCurrentMessage ();
		}

		void OnEnable () {
			App.get.Events.AddListener<GameMessage>( onGameMessage );
			// The routine is restarted on every enable, paired with StopAllCoroutines in
			// OnDisable. Hiding comes first, since the routine shows a waiting message at once.
			stopShowingCurrentMessage();
			StartCoroutine( processRoutine() );
		}

		void OnDisable () {
			App.get.Events.RemoveListener<GameMessage>( onGameMessage );
			StopAllCoroutines();
		}

		void onGameMessage( GameMessage evt ){
			if( enqueueMessage ){
				// The check runs before adding, so the list can hold maxMessageQueue + 1 entries:
				// with 3, a fifth message drops the oldest of four.
				if( nextMessages.Count > maxMessageQueue ){
					nextMessages.RemoveAt(0);
				}
				nextMessages.Add( evt );
			}else{
				// Stopping the routine mid-wait leaves the current message visible until the
				// restarted routine shows the new one over it.
				StopAllCoroutines ();
				nextMessages.Clear ();
				nextMessages.Add (evt);
				StartCoroutine (processRoutine ());
			}
		}

		void loadNextMessageInCurrent(){
			// Only called when the queue is non-empty, and it takes the oldest entry first.
			currentMessage = nextMessages[0];
			nextMessages.RemoveAt( 0 );
		}

		void startShowingCurrentMessage(){
			view.setContent (currentMessage);
			if (animator != null && animatorKey != string.Empty) {
				animator.SetBool (animatorKey, true);
			}
			if (audioAppear != null) {
				audioAppear.Play ();
			}
			if (root != null) {
				root.SetActive (true);
			}
		}

		void stopShowingCurrentMessage(){
			if (animator != null && animatorKey != string.Empty) {
				animator.SetBool (animatorKey, false);
			}
			if (audioDisappear != null) {
				audioDisappear.Play ();			
			}
			if (root != null) {
				root.SetActive (false);
			}
		}

		IEnumerator processRoutine(){
			// The wait objects are built once per routine run, so a change to messageDuration
			// takes effect only after the routine restarts.
			WaitForSeconds wait = new WaitForSeconds( messageDuration );
			WaitForEndOfFrame waitFrame = new WaitForEndOfFrame ();
			while( true ){
				if( nextMessages.Count > 0 ){
					
					loadNextMessageInCurrent();
					startShowingCurrentMessage();

					yield return wait;
					
					stopShowingCurrentMessage();
				}else{
					yield return waitFrame;
				}
			}
		}

		[Serializable]
		public class GameMessageDisplayerView{
			public Text tex_message;
			public Image img_sprite;

			public void setContent( GameMessage evt ){
				if (tex_message != null) {
					tex_message.text = evt.message;
				}
				if (img_sprite != null) {
					img_sprite.sprite = evt.image;
				}
			}
		}

	}

}
