/*
 * Shows prefix plus the VersionReader's version number in a label at start, adding a VersionReader
 * when missing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Lormerex
{
	public class DisplayVersion : MonoBehaviour
	{

		public Text tex_version;
		public string prefix = "version ";

		void Start ()
		{
			VersionReader version = gameObject.GetOrCreateComponent<VersionReader>();

			if(tex_version != null) {
				tex_version.text = prefix + version.getVersionNumber();
			}
		}
	}
}
