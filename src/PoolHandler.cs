/*
 * Shows a drink panel with a draining progress bar when the player enters a pool's trigger, but
 * only once more than drinkInterval seconds have passed since timeStamp. Because enteredPool,
 * timeStamp and drinkInterval are static, every pool shares one cooldown and one active pool.
 * Start hides the panel and restarts that cooldown.
 */
using UnityEngine;
using UnityEngine.UI;

public class PoolHandler : MonoBehaviour {

	private DrinkHandler drinkHandler;
	private static GameObject enteredPool;
	public GameObject digBtn;
	private Image drinkProgressBar;
	private CanvasGroup drinkPanel;
	private static float timeStamp; 
	private static float drinkInterval;
	private float drinkProgressRate;

	void Start(){
		drinkHandler = GameObject.FindWithTag ("Manager").GetComponent<DrinkHandler>();
		drinkProgressBar = GameObject.FindWithTag ("DrinkProgressBar").GetComponent<Image> ();
		drinkPanel = GameObject.FindWithTag ("DrinkButtonPanel").GetComponent<CanvasGroup> (); 
		timeStamp = Time.time;
		drinkPanel.alpha = 0;
		drinkPanel.interactable = false;
		drinkPanel.blocksRaycasts = false;
		drinkInterval = 10;
		drinkProgressRate = 0.0135f;
	}


	void LateUpdate(){
		// Only the pool the player entered drives the shared bar.
		if (enteredPool != gameObject) return;
		if (drinkHandler.getDrinkStatus ()) {
			if(drinkProgressBar.fillAmount > 0){
				// At 0.0135 per second, a full bar of 1 empties after about 74 seconds of
				// drinking.
				drinkProgressBar.fillAmount -= Time.deltaTime * drinkProgressRate;
			}
			else if(drinkProgressBar.fillAmount <= 0){
				// While drinking goes on with the bar empty, timeStamp is reset every frame, so
				// the cooldown counts from the last such frame.
				drinkPanel.interactable = false;
				timeStamp = Time.time;
			}
		} else if (drinkProgressBar.fillAmount < 1 && drinkProgressBar.fillAmount > 0) {
			drinkProgressBar.fillAmount = 1;
		}
	}

	void OnTriggerEnter(Collider collisionInfo){
		if (collisionInfo.gameObject.CompareTag ("Player")){
			if(Time.time > timeStamp + drinkInterval){
				enteredPool = gameObject;
				drinkPanel.alpha = 1;
				drinkPanel.interactable = true;
				drinkPanel.blocksRaycasts = true;
				drinkProgressBar.fillAmount = 1;
				Constants.isDiggingDone = true;
			}
		}
	}
	void OnTriggerExit(Collider collisionInfo){
		if (collisionInfo.gameObject.CompareTag ("Player")){
			// enteredPool stays set on exit, so this pool's LateUpdate keeps driving the bar after
			// the player leaves.
			drinkPanel.alpha = 0;
			drinkPanel.interactable = false;
			drinkPanel.blocksRaycasts = false;
		}
	}
}
