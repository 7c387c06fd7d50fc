using UnityEngine;

namespace Lormerex
{
	public class VersionReader : MonoBehaviour
	{
		public string getVersionNumber()
		{
			return Application.version;
		}
	}
}
