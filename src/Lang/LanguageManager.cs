using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Lang {
	/// <summary>
	/// One table of texts per language, kept as "id=text" lines in a file under
	/// persistentDataPath.
	/// </summary>
	public static class LanguageManager {
		static Dictionary<string, string> texts = new Dictionary<string, string>();

		public static Language CurrentLanguage { get; private set; }

		static string FilePath(Language language) {
			return Path.Combine(Application.persistentDataPath, "lang_" + language + ".txt");
		}

		public static void LoadLanguageFile(Language language) {
			CurrentLanguage = language;
			texts = new Dictionary<string, string>();
			if (!File.Exists(FilePath(language))) return;
			foreach (string line in File.ReadAllLines(FilePath(language))) {
				int sep = line.IndexOf('=');
				if (sep > 0) texts[line.Substring(0, sep)] = line.Substring(sep + 1);
			}
		}

		public static void SaveLanguageFile(Language language) {
			Directory.CreateDirectory(Application.persistentDataPath);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in texts) lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(FilePath(language), lines);
		}

		public static string GetText(string id) {
			string text;
			return texts.TryGetValue(id, out text) ? text : id;
		}

		public static void Set(string id, string text) {
			texts[id] = text;
		}
	}
}
