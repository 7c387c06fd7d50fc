using UnityEngine;

namespace Lormerex
{
	/// <summary>
	/// Lets designers create the asset from the editor's create menu.
	/// </summary>
	[CreateAssetMenu]
	public class AppResource : ScriptableObject
	{	
		/// <summary>
		/// Null unless assigned on the asset.
		/// </summary>
		public Font defaultFont = null;
	}

	/// Base class of event classes
	public abstract class IEvent
	{
	}
}
