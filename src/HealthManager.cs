using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// NPC health is the animal's child Slider, 1 being full.
/// </summary>
public class HealthManager : MonoBehaviour {

	/// <summary>
	/// A player hit (attackFrom 0) takes 0.5, a companion's 0.2; both double while the attack buff
	/// is on.
	/// </summary>
	public void reduceHealth (GameObject animal, int attackFrom, int supportChildID) {
		float damage = (attackFrom == 0) ? 0.5f : 0.2f;
		if (Variables.isAttackBuff) {
			damage *= 2;
		}
		animal.GetComponentInChildren<Slider> ().value -= damage;
	}

	public void regenerateHealth (GameObject animal, int type) {
		animal.GetComponentInChildren<Slider> ().value += 0.002f;
	}

	public void hideHealthBar (Transform animal) {
		animal.GetComponentInChildren<Canvas> ().enabled = false;
	}

	public void killenemy (GameObject animal) {
		Destroy (animal);
		GameObject.FindWithTag ("radar").GetComponent<RadarNew> ().setSearchFlag ();
	}
}
