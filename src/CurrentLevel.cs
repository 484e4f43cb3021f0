/// <summary>
/// Holds the settings of the level being played, shared through one static instance.
/// </summary>
public class CurrentLevel
{
	protected readonly Logger log = new Logger(typeof(CurrentLevel));
	public static CurrentLevel Instance = new CurrentLevel();
	
	
	private int tier;
	/// <summary>
	/// Localisation keys are built from this identifier, so it must match the level select entries.
	/// </summary>
	private string sceneName; // is changed to an artificial string, which is the identifier, to load right localization entries
	private int starBronzeMeters;
	private int starSilverMeters;
	private int starGoldenMeters;
	private int unlockMaterial;
	private bool extraLevel;
		
	public void SetTierNr ( int tier )
	{
		this.tier = tier;
	}
	
	public int GetTierNr ( )
	{
		return tier;
	}
	
	public void SetSceneName ( string sceneName )
	{
		this.sceneName = sceneName;
	}
	
	public string GetSceneName ( )
	{
		return sceneName;
	}
	
	// return the descriptive name of the currently set scene name
	// uses the selected locale to determine the appropriate name
	// if no scene name is set and empty string is returned
	public string GetDescriptiveName ()
	{
		if(!string.IsNullOrEmpty(sceneName))
		{
			// Key takes the form "LevelSelect.<scene>.LevelName".
			return Loca.Get("LevelSelect." + sceneName + ".LevelName");
		}
		else
		{
			log.Warn(Logger.User.Fendario, "Currently set sceneName is null or empty. Cannot return valid descriptive name. Returning empty string instead.");
			return string.Empty;
		}
	}
	
	/// <summary>
	/// Stored as given; the order bronze, silver, gold is not checked.
	/// </summary>
	public void SetMetersForMedals ( int starBronzeMeters, int starSilverMeters, int starGoldenMeters )
	{
		this.starBronzeMeters = starBronzeMeters;
		this.starSilverMeters = starSilverMeters;
		this.starGoldenMeters = starGoldenMeters;
	}
	
	public int GetMetersForBronze ()
	{
		return starBronzeMeters;
	}
	
	public int GetMetersForSilver ()
	{
		return starSilverMeters;
	}
	
	public int GetMetersForGolden ()
	{
		return starGoldenMeters;
	}
	
	public void SetUnlockMaterial ( int index )
	{
		unlockMaterial = index;
	}
	
	public int GetUnlockMaterial ()
	{
		return unlockMaterial;
	}
	
	public void SetExtraLevel ( bool extraLevel )
	{
		this.extraLevel = extraLevel;
	}
	
	public bool IsExtraLevel()
	{
		return extraLevel;
	}
}
