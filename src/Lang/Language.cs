/*
 * One enumeration of language options, with Saved declared after the two named languages.
 */
namespace Lang {
	public enum Language {
		English,
		French,
		Saved
	}
}
