/*
 * Shows the hint panel at tutorial start unless the tutorial is done.
 */
using UnityEngine;

public class TutorialScript : MonoBehaviour {

	public GameObject hintPanel;

	public void Tutorial_StartUp () {
		if (!UserPrefs.tutorialDone) {
			hintPanel.SetActive (true);
		}
	}
}
