using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A Type1-tagged animal of the meat snatch quest: it only takes hits and is removed at zero health.
/// </summary>
public class MeatSnatchAnimalController : MonoBehaviour {

	public void getHit (int attackFrom, int id) {
		HealthManager healthManager = GameObject.FindWithTag ("Manager").GetComponent<HealthManager> ();
		healthManager.reduceHealth (gameObject, attackFrom, id);
		if (GetComponentInChildren<Slider> ().value < 0.02f) {
			healthManager.killenemy (gameObject);
		}
	}
}
