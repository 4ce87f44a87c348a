/// <summary>
/// Flags shared by the scripts while a level runs.
/// </summary>
public static class Variables {

	public static bool animalUnlock;
	public static int unlockedAnimal;
	public static bool isAttackBuff;
	public static bool isAttackCage;
	public static bool isStealth;
}
