using System.IO;
using UnityEngine;

namespace Lormerex.Util
{
	public static class GlobalPath
	{
		public static string Config
		{
			get { return Application.persistentDataPath + "/config/"; }
		}
	}

	public static class FileUtil
	{
		/// <summary>
		/// Makes the folder of a file path.
		/// </summary>
		public static void touchDirectory(string path)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
		}

		public static void exportStringToFile(string path, string content)
		{
			File.WriteAllText(path, content);
		}

		public static bool fileExist(string path)
		{
			return File.Exists(path);
		}

		public static string readFromFile(string path)
		{
			return File.ReadAllText(path);
		}
	}
}
