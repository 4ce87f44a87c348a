using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts stealth pickups; the stealth button spends one to hide the player from prey for 10 s.
/// </summary>
public class StealthManager : MonoBehaviour {

	public Text lbl_Stealth;

	void Start () {
		Variables.isStealth = false;
		displayStealthLabelCount ();
	}

	public void incrementStealthCount () {
		UserPrefs.stealthCounter++;
		UserPrefs.Save ();
	}

	public void displayStealthLabelCount () {
		lbl_Stealth.text = UserPrefs.stealthCounter.ToString ();
	}

	/// <summary>
	/// The stealth button. A press while stealth is already on spends nothing.
	/// </summary>
	public void useStealth () {
		if (UserPrefs.stealthCounter > 0 && !Variables.isStealth) {
			UserPrefs.stealthCounter--;
			Variables.isStealth = true;
			Invoke ("endStealth", 10);
			displayStealthLabelCount ();
			UserPrefs.Save ();
		}
	}

	void endStealth () {
		Variables.isStealth = false;
	}
}
