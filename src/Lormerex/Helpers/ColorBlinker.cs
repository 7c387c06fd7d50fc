/*
 * Alternates a renderer's material color between its starting color and a set color, each shown
 * for half of blinkDelay (0.5 s each for 1 s), forever from Start.
 */
using UnityEngine;
using System.Collections;

namespace Lormerex.Helpers
{
	public class ColorBlinker : MonoBehaviour
	{
		public Color color;
		public Renderer rend;
		
		public float blinkDelay = 1f;
		
		private Color colorBake;
		
		void Start()
		{
			StartCoroutine(blink());
		}
		
		IEnumerator blink()
		{
			WaitForSeconds wait = new WaitForSeconds(blinkDelay*0.5f);
			colorBake = rend.material.color;
			while(true)
			{
				rend.material.color = colorBake;
				yield return wait;
				rend.material.color = color;
				yield return wait;
			}
		}
		
	}
}
