/*
 * Holds hooks on an animal object. Only deliverAttack has an effect.
 */
using UnityEngine;

public class MainWolf : MonoBehaviour {

	// Use this for initialization
	void Start () {
	 
	}

	public void deliverAttackType2(){

	}

	public void playHowl(){
		Debug.LogError("Attack 2");
	}

	public void deliverAttack(){
		// Prey sound 22 plays only when the object is named exactly MainDino.
		if(gameObject.name.Equals("MainDino")){
			SoundManager.Instance.PlayPreySound(22);
		}
		
	}

}
