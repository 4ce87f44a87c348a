using UnityEngine;

public class DigHandler : MonoBehaviour {

	/// <summary>
	/// Static, so every DigHandler shares this one flag.
	/// </summary>
	private static bool isPlayerDig;

	// Use this for initialization
	private void Awake () {
		isPlayerDig = false;
	}

	/// <summary>
	/// Setting the flag on press lets the release know a dig started.
	/// </summary>
	public void OnDigDown () {
		isPlayerDig = true;
		GameObject.FindWithTag ("Player").GetComponent<PlayerController> ().playerDig ();
	}

	public void OnDigUp () {
		// A release without a matching press does nothing.
		if (isPlayerDig) {
			GameObject.FindWithTag ("Player").GetComponent<PlayerController> ().setDigStatus (false);
			isPlayerDig = false;
		}
	}

	public bool getDigStatus () {
		return isPlayerDig;
	}
}
