using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD: player health and hunger (0..1, shown as the bars' fillAmount) and the reward labels.
/// </summary>
public class EventHandler : MonoBehaviour {

	public Image healthBar, hungerBar;
	public Text lbl_Coins, lbl_XP, lbl_ExtraXP, lbl_ExtraScore;

	private float health, hunger;
	private float hungerRate = 0.002f, runHungerRate = 0.006f;
	private float extraXPTime, extraScoreTime;
	private bool isRun;

	void Start () {
		health = 1;
		hunger = 1;
		isRun = false;
		lbl_ExtraXP.text = "";
		lbl_ExtraScore.text = "";
		lbl_XP.text = PreviewLabs.PlayerPrefs.GetInt ("currentExp").ToString ();
	}

	void Update () {
		// Hunger falls over time, three times as fast while running.
		hunger = Mathf.Max (0, hunger - Time.deltaTime * (isRun ? runHungerRate : hungerRate));
		healthBar.fillAmount = health;
		hungerBar.fillAmount = hunger;
		// The callers add their coins after SetExtraScore, so the label follows the total here.
		lbl_Coins.text = UserPrefs.totalCoins.ToString ();

		// The floating reward labels clear 2 seconds after they were last set.
		if (lbl_ExtraXP.text != "" && Time.time > extraXPTime + 2) {
			lbl_ExtraXP.text = "";
		}
		if (lbl_ExtraScore.text != "" && Time.time > extraScoreTime + 2) {
			lbl_ExtraScore.text = "";
		}
	}

	/// <summary>
	/// Takes amount / 100 off the health bar; at zero the player dies.
	/// </summary>
	public void healthDecrease (float amount) {
		health = Mathf.Max (0, health - amount / 100);
		healthBar.fillAmount = health;
		if (health <= 0) {
			GameObject.FindWithTag ("Player").GetComponent<PlayerController> ().deathAnimation ();
		}
	}

	/// <summary>
	/// Raises hunger and takes the same amount off the shared eat bar; the NPCs dissolve a body once
	/// that bar is empty.
	/// </summary>
	public void hungerGain (float amount) {
		hunger = Mathf.Min (1, hunger + amount);
		hungerBar.fillAmount = hunger;
		GameObject.FindWithTag ("EatProgressBar").GetComponent<Image> ().fillAmount -= amount;
	}

	public void setPlayerRunStatus (bool running) {
		isRun = running;
	}

	public void setPlayerStatsOnSleep () {
		health = 1;
		healthBar.fillAmount = health;
	}

	public void SetExtraXP (string text) {
		lbl_ExtraXP.text = text;
		extraXPTime = Time.time;
		lbl_XP.text = PreviewLabs.PlayerPrefs.GetInt ("currentExp").ToString ();
	}

	public void SetExtraScore (string text) {
		lbl_ExtraScore.text = text;
		extraScoreTime = Time.time;
	}
}
