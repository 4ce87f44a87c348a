/*
 * Computes a value that falls linearly from 1 to 0 over six seconds, starting from the first
 * frame.
 */
using UnityEngine;

public class Test : MonoBehaviour {
	
	float lerpStartingTime;
	bool isLerp;
	bool check;
	float timeToReduceSpeed = 6.0f;

	// Use this for initialization
	void Start () {
	 
	}
	
	// Update is called once per frame
	void Update () {
		if(!check){
			check = true;
			// The start time is recorded once, on the first Update.
			lerpStartingTime = Time.time;
		}
	}

	void FixedUpdate(){
		if(isLerp){
			lerpCalculate();
		}
	}

	float lerpCalculate(){
		float timeSinceStarted = Time.time - lerpStartingTime;
		float percentageComplete =  timeSinceStarted / timeToReduceSpeed;
		// After 3 seconds, percentageComplete is 0.5, which gives 0.5.
		float value =  Mathf.Lerp(1, 0, percentageComplete);
		// Once the full six seconds have passed, the value is set to 1.
		if(percentageComplete >= 1.0f){
			value = 1.0f;
		}
		return value;
	}

}
