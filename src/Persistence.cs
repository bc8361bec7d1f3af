using UnityEngine;

/// <summary>
/// The run's data, and the settings and top scores saved in PlayerPrefs.
/// </summary>
public class Persistence
{
	public enum Neighborhood {POOR, MEDIUM, RICH, MUSEUM, TUTORIAL}
	public enum State {HEIST, PUZZLE, BACKPACK, PAUSED}

	public static GameData GameData = new GameData();

	static private Persistence _instance = null;

	static public Persistence Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new Persistence();
			}
			return _instance;
		}
	}

	private readonly string TOP_SCORES_KEY = "TopScores";
	private readonly string MUSIC_KEY = "Music";

	// Position of the last saved score in the table, -1 when none was saved or it did not place.
	public int lastScorePosition = -1;

	public TopScores TopScores
	{
		get
		{
			string json = PlayerPrefs.GetString(TOP_SCORES_KEY, string.Empty);
			if (json == string.Empty)
			{
				return new TopScores();
			}
			return JsonUtility.FromJson<TopScores>(json);
		}
		set
		{
			PlayerPrefs.SetString(TOP_SCORES_KEY, JsonUtility.ToJson(value));
			PlayerPrefs.Save();
		}
	}

	public bool Music
	{
		get { return PlayerPrefs.GetInt(MUSIC_KEY, 1) == 1; }
		set
		{
			PlayerPrefs.SetInt(MUSIC_KEY, value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}
}
