using UnityEngine;

public class InstantiatePendingMenu : MonoBehaviour {
	
	private bool unlock_menu;
	
	
	public bool Unlock_menu {
		get {
			return unlock_menu;
		}
		set {
			unlock_menu = value;
		}
	}

	// Use this for initialization
	void Start () {
		unlock_menu = false;
	 
	}
	
	// Update is called once per frame
	void Update () {
	 
	}
	
	/// <summary>
	/// The menu appears 2 seconds later. Invoke finds instantiateMenu by name.
	/// </summary>
	public void instantiateUnlockMenu(){
		unlock_menu = false;
		Invoke ("instantiateMenu", 2.0f);
		
	}
	
	void instantiateMenu(){
		// The path is relative to a Resources folder and is loaded on each call.
		Instantiate (Resources.Load ("uGUIMenus/LevelAnimalUnlock"));
	}
}
