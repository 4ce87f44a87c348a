using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds no state or behaviour.
/// </summary>
public class UpdateCoins : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	// Update is called once per frame
	void Update () {
	}
}
