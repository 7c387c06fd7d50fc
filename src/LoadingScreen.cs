/*
 * Shows a pulsing loading label and steps through a list of sequences. LoadObjects activates the
 * object and starts a coroutine that runs the entries in order. Each entry shows its text, enables
 * its object for timeSeq seconds, then disables it (destroying it if deleteAfter is set), before
 * the screen hides.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour
{
	bool loadScene= false;
	[SerializeField]
	int scene;

	[SerializeField]
	Text tex_seq;
	public float timeSeq = 0.1f;

	public List<LoadSeq> seqs = new List<LoadSeq>();

	[System.Serializable]
	public class LoadSeq
	{
		public string text;
		public GameObject objSpells;
		public bool deleteAfter;
	}
	public void LoadObjects()
	{
		gameObject.SetActive(true);
		StartCoroutine( LoadSeqsRoutine() );
		
	}

	void Update()
	{
		// Alpha ping-pongs between 0.5 and 1.0 over Time.time: 0.5 at t=0, 1.0 at t=0.5, back to
		// 0.5 at t=1.
		tex_seq.color = new Color( tex_seq.color.r, tex_seq.color.g, tex_seq.color.b, Mathf.PingPong(Time.time, 0.5f)+0.5f );
	}

	public void setLoadingScreenActive( bool active, string text = "Loading" )
	{
		gameObject.SetActive(active);
		tex_seq.text = text;
	}
		
	IEnumerator LoadSeqsRoutine()
	{
		setLoadingScreenActive(true);

		loadScene = true;
		foreach(LoadSeq seq in seqs)
		{
			// Yielding the nested coroutine makes each entry finish before the next starts.
			yield return StartCoroutine( LoadSeqRoutine(seq) );
		}
		loadScene = false;
		setLoadingScreenActive(false);
	}
	
	IEnumerator LoadSeqRoutine( LoadSeq seq )
	{
		tex_seq.text = "Loading ... "+seq.text;

		if(seq.objSpells != null)
		{
			seq.objSpells.SetActive( true  );
		}
		
		yield return new WaitForSeconds(timeSeq);
		
		tex_seq.text = "Loading...";
			
		if(seq.objSpells != null)
		{
			seq.objSpells.SetActive( false );
			if(seq.deleteAfter)
			{
				Destroy( seq.objSpells );
			}
		}
		
	}
	
	IEnumerator LoadNewScene()
	{
		yield return new WaitForSeconds(1);
		
		AsyncOperation async = SceneManager.LoadSceneAsync(scene);
		while (!async.isDone) {
			yield return null;
		}
	}
}
