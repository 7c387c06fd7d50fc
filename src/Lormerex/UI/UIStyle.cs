using UnityEngine;

namespace Lormerex.UI
{
	[CreateAssetMenu]
	public class UIStyle : ScriptableObject
	{
	}
}
