using UnityEngine;

public class ControlGravity : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Adds a steady 300-unit downward force to each body inside, every physics step.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        other.gameObject.GetComponent<Rigidbody>().AddForce(new Vector3(0f, -300f, 0f));
    }
}
