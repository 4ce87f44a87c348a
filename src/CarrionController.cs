/*
 * Passes 0.5 to the Manager EventHandler's hungerGain when eaten.
 */
using UnityEngine;

public class CarrionController : MonoBehaviour {

	public void bodyBeingEaten () {
		GameObject.FindWithTag ("Manager").GetComponent<EventHandler> ().hungerGain (0.5f);
	}
}
