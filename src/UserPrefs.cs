/// <summary>
/// The player's saved settings; read back from PreviewLabs.PlayerPrefs when the class is first used.
/// </summary>
public static class UserPrefs {

	public static int totalCoins;
	public static int playerID;
	public static int questIterations;
	public static int stealthCounter;
	public static bool supportAnimal1;
	public static bool supportAnimal2;
	public static bool isIgnoreAds;
	// 2 = joystick; PlayerController drives the player with the joystick in every mode.
	public static int accelerometerFactor;
	public static int currentEpisode;
	public static int currentLevel;
	public static int tutorialLevel;
	public static bool tutorialDone;

	/// <summary>
	/// Runs once, before any member is first used. Each value is read from the key of the same
	/// name, and a missing key gives the default shown, so a first run starts at episode 1, level
	/// 1, with no coins and no companions.
	/// </summary>
	static UserPrefs () {
		totalCoins = PreviewLabs.PlayerPrefs.GetInt ("totalCoins", 0);
		playerID = PreviewLabs.PlayerPrefs.GetInt ("playerID", 0);
		questIterations = PreviewLabs.PlayerPrefs.GetInt ("questIterations", 0);
		stealthCounter = PreviewLabs.PlayerPrefs.GetInt ("stealthCounter", 0);
		// Booleans are stored as 0 or 1, and any stored number other than 1 reads as false.
		supportAnimal1 = PreviewLabs.PlayerPrefs.GetInt ("supportAnimal1", 0) == 1;
		supportAnimal2 = PreviewLabs.PlayerPrefs.GetInt ("supportAnimal2", 0) == 1;
		isIgnoreAds = PreviewLabs.PlayerPrefs.GetInt ("isIgnoreAds", 0) == 1;
		accelerometerFactor = PreviewLabs.PlayerPrefs.GetInt ("accelerometerFactor", 2);
		// Episode and level are 1-based: GameManager.Start subtracts 1 from each to index
		// timePerLevel, so a stored 0 would give index -1.
		currentEpisode = PreviewLabs.PlayerPrefs.GetInt ("currentEpisode", 1);
		currentLevel = PreviewLabs.PlayerPrefs.GetInt ("currentLevel", 1);
		tutorialLevel = PreviewLabs.PlayerPrefs.GetInt ("tutorialLevel", 0);
		tutorialDone = PreviewLabs.PlayerPrefs.GetInt ("tutorialDone", 0) == 1;
	}

	/// <summary>
	/// Writes every value back under its key, then calls Flush. GameManager calls this from
	/// OnApplicationQuit, so values changed in memory are written only then.
	/// </summary>
	public static void Save () {
		PreviewLabs.PlayerPrefs.SetInt ("totalCoins", totalCoins);
		PreviewLabs.PlayerPrefs.SetInt ("playerID", playerID);
		PreviewLabs.PlayerPrefs.SetInt ("questIterations", questIterations);
		PreviewLabs.PlayerPrefs.SetInt ("stealthCounter", stealthCounter);
		PreviewLabs.PlayerPrefs.SetInt ("supportAnimal1", supportAnimal1 ? 1 : 0);
		PreviewLabs.PlayerPrefs.SetInt ("supportAnimal2", supportAnimal2 ? 1 : 0);
		PreviewLabs.PlayerPrefs.SetInt ("isIgnoreAds", isIgnoreAds ? 1 : 0);
		PreviewLabs.PlayerPrefs.SetInt ("accelerometerFactor", accelerometerFactor);
		PreviewLabs.PlayerPrefs.SetInt ("currentEpisode", currentEpisode);
		PreviewLabs.PlayerPrefs.SetInt ("currentLevel", currentLevel);
		PreviewLabs.PlayerPrefs.SetInt ("tutorialLevel", tutorialLevel);
		PreviewLabs.PlayerPrefs.SetInt ("tutorialDone", tutorialDone ? 1 : 0);
		PreviewLabs.PlayerPrefs.Flush ();
	}
}
