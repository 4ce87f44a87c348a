using UnityEngine;

public class CageController : MonoBehaviour {

	private int hitCount;

	/// <summary>
	/// The third hit breaks the cage.
	/// </summary>
	public void getHit () {
		hitCount++;
		if (hitCount >= 3) {
			Destroy (gameObject);
		}
	}
}
