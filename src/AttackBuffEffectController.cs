using UnityEngine;

/// <summary>
/// On the attack buff effect: the buff is on while this lives, 20 s from the last pickup.
/// </summary>
public class AttackBuffEffectController : MonoBehaviour {

	private float timeStamp;

	void Start () {
		Variables.isAttackBuff = true;
		timeStamp = Time.time;
	}

	void Update () {
		if (Time.time > timeStamp + 20) {
			Destroy (gameObject);
		}
	}

	// The buff ends with the effect, on its timer or when the level is unloaded.
	void OnDestroy () {
		Variables.isAttackBuff = false;
	}

	public void resetAttackBuffTimer () {
		timeStamp = Time.time;
	}
}
