/*
 * One row of the score table in GameManager.scores.
 */
[System.Serializable]
public struct HighScoreEntry
{
	public string name;
	public int score;
}
