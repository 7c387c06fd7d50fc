namespace LD38.Gameplays.HumanGame
{
	/// <summary>
	/// Each kill raises the combo; every ten combo raise the multiplicator, added to the score per
	/// kill. An attack resets combo and multiplicator.
	/// </summary>
	[System.Serializable]
	public class Scores
	{
		public int score;
		public int combo;
		public int maxCombo;
		public int multiplicator = 1;

		public void addKill()
		{
			combo++;
			if (combo > maxCombo) maxCombo = combo;
			multiplicator = 1 + combo / 10;
			score += multiplicator;
		}

		public void resetCombo()
		{
			combo = 0;
			multiplicator = 1;
		}

		public string getGlobalScoreString()
		{
			return score.ToString();
		}
	}
}
