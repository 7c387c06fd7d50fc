/*
 * An empty MonoBehaviour component with no fields or behavior.
 */
using UnityEngine;


namespace Lormerex.template
{
	public class Template : MonoBehaviour {
	}
}
