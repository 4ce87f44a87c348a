using UnityEngine;

/// <summary>
/// Keeps the player's XP, level (XP / 100) and current quest in PreviewLabs.PlayerPrefs.
/// </summary>
public class ExperienceManager : MonoBehaviour {

	public static int currentQuest;
	public InstantiatePendingMenu pendingMenu;

	// Awake, so the saved quest is known before any Start reads currentQuest.
	void Awake () {
		loadQuest ();
	}

	/// <summary>
	/// Reaching level 2, 4, 6 or 8 unlocks playable animal 0, 1, 2 or 3; the popup shows when the
	/// quest detail panel is closed.
	/// </summary>
	public void saveExp (int xp) {
		int oldLevel = PreviewLabs.PlayerPrefs.GetInt ("currentExpLevel");
		int exp = PreviewLabs.PlayerPrefs.GetInt ("currentExp") + xp;
		int level = exp / 100;
		PreviewLabs.PlayerPrefs.SetInt ("currentExp", exp);
		PreviewLabs.PlayerPrefs.SetInt ("currentExpLevel", level);
		PreviewLabs.PlayerPrefs.Flush ();

		for (int i = oldLevel + 1; i <= level && i <= 8; i++) {
			if (i % 2 == 0) {
				Variables.animalUnlock = true;
				Variables.unlockedAnimal = i / 2 - 1;
				pendingMenu.Unlock_menu = true;
			}
		}
	}

	public void saveQuest () {
		PreviewLabs.PlayerPrefs.SetInt ("currentQuest", currentQuest);
		PreviewLabs.PlayerPrefs.Flush ();
	}

	public void loadQuest () {
		currentQuest = PreviewLabs.PlayerPrefs.GetInt ("currentQuest");
	}
}
