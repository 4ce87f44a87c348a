using UnityEngine;

public class HideHud : MonoBehaviour {

	// Use this for initialization
	void Start () {
	 
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void hidehud(){
		// FindWithTag returns null when no active object has the "Hud" tag, so a second call
		// throws.
		GameObject.FindWithTag("Hud").gameObject.SetActive(false);
	}

}
