using UnityEngine;

/// <summary>
/// The start menu's buttons, chosen by the clicked object's name. Created with new, so it uses no
/// gameObject of its own.
/// </summary>
public class SubMenusListener : MonoBehaviour {

	public void myOnClick (GameObject obj) {
		if (obj.name.Equals ("btn_Play")) {
			Destroy (GameObject.FindWithTag ("StartMenu"));
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.GAMEPLAY);
		} else if (obj.name.Equals ("btn_Store")) {
			Destroy (GameObject.FindWithTag ("StartMenu"));
			Instantiate (Resources.Load ("uGUIMenus/StoreMenu"));
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
		}
	}
}
