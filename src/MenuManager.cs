/*
 * A singleton that instantiates the start menu prefab from Resources.
 */
using UnityEngine;

public class MenuManager : SingeltonBase<MenuManager> {

	public void StartMenu () {
		Instantiate (Resources.Load ("uGUIMenus/StartMenu"));
	}
}
