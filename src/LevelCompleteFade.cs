using UnityEngine;

public class LevelCompleteFade : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// The alpha must start above 0, because it grows in proportion to itself.
		gameObject.GetComponent<CanvasGroup>().alpha=0.078f;
	}
	
	// Update is called once per frame
	void Update () {
		if(gameObject.GetComponent<CanvasGroup>().alpha<1){
			// The alpha grows about 2.5 times its own value per second. From 0.078 it passes 1
			// after roughly one second.
			gameObject.GetComponent<CanvasGroup>().alpha+=(gameObject.GetComponent<CanvasGroup>().alpha*Time.deltaTime*2.5f);
		}
		else{
			Destroy(GameObject.FindWithTag("LevelComplete"));
		}
	}
}
