using System.Collections.Generic;

namespace Evt
{
	[System.Serializable]
	public class HighScoreEntry
	{
		public string username;
		public int score;
	}

	public class HighScoreDownloaded : Lormerex.IEvent
	{
		public List<HighScoreEntry> scores;

		public HighScoreDownloaded(List<HighScoreEntry> _scores)
		{
			scores = _scores;
		}
	}
}
