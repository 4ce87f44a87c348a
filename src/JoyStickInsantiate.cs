/*
 * Creates a joystick from the Resources prefab "Single Joystick" where the first touch begins. It
 * destroys one object tagged "Single Joystick" when that touch ends.
 */
using UnityEngine;

public class JoyStickInsantiate : MonoBehaviour {
	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
		if(Input.touchCount > 0)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Began){
				// The touch position is in screen pixels and is used as the world position, with z
				// set to 0.
				Instantiate (Resources.Load("Single Joystick"), new Vector3 (Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0),
				             Quaternion.identity);
			}

		}

		if(Input.touchCount > 0)
		{

			if(Input.GetTouch(0).phase == TouchPhase.Ended){
				// FindWithTag returns a single object, so each ended touch removes at most one
				// tagged joystick.
				GameObject joystickObject = GameObject.FindWithTag ("Single Joystick");
				if(joystickObject != null){
					Destroy (joystickObject.gameObject);
				}
			}
		}
	}
}
