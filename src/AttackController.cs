/*
 * Keeps this object's box trigger off until the shared Variables.isAttackCage flag is raised, then
 * enables it for one contact. Entering a "Cage"-tagged collider spawns the AttackSpark effect
 * here, and leaving it switches the trigger off again.
 */
using UnityEngine;

public class AttackController : MonoBehaviour {

	GameObject attackSpark;
	BoxCollider boxCollider;

	// Use this for initialization
	void Start () {
		attackSpark = (GameObject)Resources.Load ("Effects/AttackSpark");
		boxCollider = GetComponent <BoxCollider>();
		boxCollider.enabled = false;
	}
	void LateUpdate() {

		if(Variables.isAttackCage) {
			Variables.isAttackCage = false;
			boxCollider.enabled = true;
		}
	}

	void OnTriggerEnter(Collider other) {
		if (other.CompareTag ("Cage")) {
			Instantiate (attackSpark, transform.position, attackSpark.transform.rotation);
		}
	}

	void OnTriggerExit(Collider other) {
		if (other.CompareTag ("Cage")) {
			boxCollider.enabled = false;
		}
	}
}
