/*
 * Sets the unlock panel's label from the shared Variables flags when the panel starts. It then
 * clears the flag so the message is shown once. The button destroys the panel by its tag.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelAnimalUnlockScript : MonoBehaviour {

	// Use this for initialization
	void Start () {

		Debug.LogError(Variables.unlockedAnimal);

		if(Variables.animalUnlock){
			string temp = "You have unlocked ";

			// Any unlockedAnimal value other than 0 to 3 leaves the label as just the prefix text.
			if(Variables.unlockedAnimal == 0){
				temp+="Wolf";
			}
			else if(Variables.unlockedAnimal == 1){
				temp+="Tyrannosaurus";
			}
			else if(Variables.unlockedAnimal == 2){
				temp+="Elephant";
			}
			else if(Variables.unlockedAnimal == 3){
				temp+="Rhino";
			}
			
			lbl_Desc.GetComponent<Text>().text = temp;
			// Clearing the flag here means a later panel shows nothing new until the flag is set
			// again.
			Variables.animalUnlock = false;
		}
	}

	public GameObject lbl_Desc;


	public void BtnOnClick(){
		Destroy(GameObject.FindWithTag("LevelAnimalUnlock"));
		
	}
	
	
}
