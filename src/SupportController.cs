using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A companion: follows the player, staying about 2 units away, and fights the player's target.
/// </summary>
public class SupportController : MonoBehaviour {

	public int childID;

	private Transform player;
	private Rigidbody body;
	private GameObject target;
	private float speed, hitTimeStamp;

	void Start () {
		player = GameObject.FindWithTag ("Player").transform;
		body = GetComponent<Rigidbody> ();
		speed = Constants.walkSpeed;
	}

	void FixedUpdate () {
		if (target != null && isTargetDead ()) {
			target = null;
		}

		// Goes to within 3 units of the target, or 2 of the player, then stops.
		Vector3 goal = (target != null) ? target.transform.position : player.position;
		float stopDistance = (target != null) ? 3 : 2;
		Vector3 offset = goal - transform.position;
		offset.y = 0;

		if (offset.magnitude > stopDistance) {
			transform.LookAt (new Vector3 (goal.x, transform.position.y, goal.z));
			body.MovePosition (transform.position + offset.normalized * speed * Time.deltaTime);
		} else if (target != null && Time.time > hitTimeStamp + 1) {
			hitTimeStamp = Time.time;
			hitTarget ();
		}
	}

	/// <summary>
	/// Running keeps up with the player's run, which is twice the walk.
	/// </summary>
	public void setRun (bool run) {
		speed = run ? Constants.walkSpeed * 2 : Constants.walkSpeed;
	}

	public void setAttackTarget (GameObject enemy) {
		target = enemy;
	}

	void hitTarget () {
		if (target.GetComponent<Type1NPCAnimalController> () != null) {
			target.GetComponent<Type1NPCAnimalController> ().getHit (1, childID);
		} else if (target.GetComponent<Type2NPCAnimalController> () != null) {
			target.GetComponent<Type2NPCAnimalController> ().getHit (1, childID);
		} else if (target.GetComponent<Type3NPCAnimalController> () != null) {
			target.GetComponent<Type3NPCAnimalController> ().getHit (1, childID);
		} else if (target.GetComponent<CivilianAttackManager> () != null) {
			target.GetComponent<CivilianAttackManager> ().getHit (1, childID);
		} else if (target.GetComponent<MeatSnatchAnimalController> () != null) {
			target.GetComponent<MeatSnatchAnimalController> ().getHit (1, childID);
		}
	}

	/// <summary>
	/// A civilian has no death status; its empty health slider is its death (it stays 6 s).
	/// </summary>
	bool isTargetDead () {
		if (target.GetComponent<Type1NPCAnimalController> () != null) {
			return target.GetComponent<Type1NPCAnimalController> ().getDeathStatus ();
		} else if (target.GetComponent<Type2NPCAnimalController> () != null) {
			return target.GetComponent<Type2NPCAnimalController> ().getDeathStatus ();
		} else if (target.GetComponent<Type3NPCAnimalController> () != null) {
			return target.GetComponent<Type3NPCAnimalController> ().getDeathStatus ();
		} else if (target.GetComponent<CivilianAttackManager> () != null) {
			return target.GetComponentInChildren<Slider> ().value < 0.02f;
		}
		return false;
	}
}
