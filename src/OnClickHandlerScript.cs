using UnityEngine;
using UnityEngine.UI;

public class OnClickHandlerScript : MonoBehaviour {
	 
	/// <summary>
	/// Created with new rather than taken from a scene object; Unity warns when a MonoBehaviour is
	/// created this way, if SubMenusListener is one.
	/// </summary>
	SubMenusListener sml = new SubMenusListener();
	
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void OnClick(GameObject obj)
	{
		sml.myOnClick (obj);
	}
}
