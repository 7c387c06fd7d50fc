/*
 * Wraps the Lang language manager with lazy setup. The first trad or setTraduction call loads the
 * file for defaultLanguage, so changing defaultLanguage after that has no effect unless init runs
 * again.
 */
using Lang;


namespace Lormerex{
	public static class LanguageManager {

		public static Language defaultLanguage = Language.French;
		static bool isInit = false;
		public static void init() {
			Lang.LanguageManager.LoadLanguageFile (defaultLanguage);
			isInit = true;
		}
		public static string trad(string input) {
			// A null key yields the literal text (null) and does not trigger loading.
			if (input == null) {
				return "(null)";
			}
			if (!isInit) {
				init ();
			}
			return Lang.LanguageManager.GetText (input);
		}

		/// <summary>
		/// Saves the current language file on every call. A null argument is ignored.
		/// </summary>
		public static void setTraduction(string input, string traduction) {
			if (input == null || traduction == null) {
				return;
			}
			if (!isInit) {
				init ();
			}
			Lang.LanguageManager.Set (input, traduction);
			Lang.LanguageManager.SaveLanguageFile (Lang.LanguageManager.CurrentLanguage);
		}
	}
}
