// Highscore rows of the heaven menu; HeavenHighscoreItem only stores an entry.
public class HighscoreEntries
{
	public class HighscoreEntry
	{
	}
}
