using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the drink panel when the player enters this trigger, then drains its progress bar while
/// drinking is active.
/// </summary>
public class PoolHandler : MonoBehaviour {

	private DrinkHandler digHandler;
	private static GameObject diggedBurrow;
	public GameObject digBtn;
	private Image digProgressBar;
	private CanvasGroup digPanel;
	/// <summary>
	/// Static, so the cooldown is shared by every instance of this component rather than kept per
	/// spot.
	/// </summary>
	private static float timeStamp; 
	private static float digInterval;
	private float digProgressRate;

	void Start(){
		digHandler = GameObject.FindWithTag ("Manager").GetComponent<DrinkHandler>();
		digProgressBar = GameObject.FindWithTag ("DrinkProgressBar").GetComponent<Image> ();
		digPanel = GameObject.FindWithTag ("DrinkButtonPanel").GetComponent<CanvasGroup> (); 
		timeStamp = Time.time;
		digPanel.alpha = 0;
		digPanel.interactable = false;
		digPanel.blocksRaycasts = false;
		digInterval = 10;
		digProgressRate = 0.0135f;
	}


	void LateUpdate(){
		// Only the pool the player entered drives the shared bar.
		if (diggedBurrow != gameObject) return;
		if (digHandler.getDigStatus ()) {
			if(digProgressBar.fillAmount > 0){
				// Drains about 0.0135 of the bar per second, so a full bar empties in roughly 74
				// seconds of drinking.
				digProgressBar.fillAmount -= Time.deltaTime * digProgressRate;
			}
			else if(digProgressBar.fillAmount <= 0){
				digPanel.interactable = false;
				// Restarts the shared cooldown each frame the bar sits empty, so the 10 second
				// wait counts from when drinking stops.
				timeStamp = Time.time;
			}
		} else if (digProgressBar.fillAmount < 1 && digProgressBar.fillAmount > 0) {
			// A partly drained bar snaps back to full when drinking stops; an empty bar stays
			// empty.
			digProgressBar.fillAmount = 1;
		}
	}

	void OnTriggerEnter(Collider collisionInfo){
		if (collisionInfo.gameObject.CompareTag ("Player")){
			// Entry is ignored until 10 seconds have passed since the last time stamp, including
			// the stamp set in Start.
			if(Time.time > timeStamp + digInterval){
				diggedBurrow = gameObject;
				digPanel.alpha = 1;
				digPanel.interactable = true;
				digPanel.blocksRaycasts = true;
				digProgressBar.fillAmount = 1;
				Constants.isDiggingDone = true;
			}
		}
	}
	void OnTriggerExit(Collider collisionInfo){
		if (collisionInfo.gameObject.CompareTag ("Player")){
			digPanel.alpha = 0;
			digPanel.interactable = false;
			digPanel.blocksRaycasts = false;
		}
	}
}
