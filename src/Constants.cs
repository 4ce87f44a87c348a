/// <summary>
/// Game settings and first-time flags.
/// </summary>
public static class Constants {

	public static bool AttackFirstTime;
	public static bool MoveFirstTime;
	public static bool PlayFirstTime;
	public static bool ChallengeState;
	public static int currentQuestCount = 0;
	public static bool isDiggingDone;
	public static bool isMenuAvailable;

	// Animals can be killed.
	public static bool isType1Killable = true;
	public static bool isType2Killable = true;

	// Seconds per level, [episode - 1, level - 1].
	public static float[,] timePerLevel = new float[,] { { 120, 150, 180, 210, 240 } };

	// The quests QuestManager holds.
	public static int totalQuests = 20;

	public static float walkSpeed = 5f;
	public static float updatedRatSpeed = 3f;
	public static float updatedHareSpeed = 3f;
	public static float updatedZebraSpeed = 3f;
}
