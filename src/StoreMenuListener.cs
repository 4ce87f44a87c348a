/*
 * Handles the store screen's buttons and coin balance. Each button carries this script, and
 * BtnOnClick branches on the GameObject's name. Package buttons ask GameManager to purchase a
 * product id, the remove-ads and store buttons pass an empty id, and the back button closes the
 * store and restores the previous game state. Unlock turns a product id into a coin grant or the
 * ad-free flag, each saved through UserPrefs. The coin label is cached by tag in Start for later
 * refreshes.
 */
using UnityEngine;

using UnityEngine.UI;

	public class StoreMenuListener : MonoBehaviour {

		private GameObject coinsLabel = null;
		private GameObject PurchasePanel = null;
		void Start () 
		{
		// FindWithTag returns null when nothing has the tag, so this check keeps SetActive from
		// running on a missing object. Once the ad-free flag is saved, the remove-ads offer is
		// hidden.
		if (UserPrefs.isIgnoreAds && GameObject.FindWithTag ("sprite_PurchaseAddRemove")) {
			GameObject.FindWithTag ("sprite_PurchaseAddRemove").SetActive (false);
		}
		
		// Cached here and used by UpdateCoins(), so Start must have run before that refresh.
		coinsLabel = GameObject.FindWithTag("lbl_CoinsStoreMenu");
		
		coinsLabel.GetComponent<Text>().text = UserPrefs.totalCoins.ToString();
		
		Debug.LogError("Total Coins on Store Menu : "+ UserPrefs.totalCoins.ToString());
	}



	public void BtnOnClick()
	{
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND);

		if (this.name.Equals ("btn_Package1")) {
			Debug.LogError ("click package 1");
						SingeltonBase<GameManager>.Instance.PurchasePackage ("com.brilaro.sabertooth.coins2500");
				
		} else if (this.name.Equals ("btn_Package2")) {
			Debug.LogError ("click package 2");
						SingeltonBase<GameManager>.Instance.PurchasePackage ("com.brilaro.sabertooth.coins8000");
				} else if (this.name.Equals ("btn_Package3")) {
			Debug.LogError ("click package 3");
						SingeltonBase<GameManager>.Instance.PurchasePackage ("com.brilaro.sabertooth.coins11000");
				} else if (this.name.Equals ("btn_Package4")) {
			Debug.LogError ("click package 4");
						SingeltonBase<GameManager>.Instance.PurchasePackage ("com.brilaro.sabertooth.coins23500");
				} else if (this.name.Equals ("btn_Package5")) {
			Debug.LogError ("click package 5");
						SingeltonBase<GameManager>.Instance.PurchasePackage ("com.brilaro.sabertooth.coins40000");
				} else if (this.name.Equals ("removAds")) {
						// Unlock reads an empty id as the ad-free purchase.
						SingeltonBase<GameManager>.Instance.PurchasePackage (string.Empty);
				} else if (this.name.Equals ("btn_Store")) {
						SingeltonBase<GameManager>.Instance.PurchasePackage (string.Empty);
				} else if (this.name.Equals ("btn_Back")) {
			Destroy (GameObject.FindWithTag ("StoreMenu"));
			Resources.UnloadUnusedAssets();
			// Returning to a crashed or time-over state only restores that state. Any other
			// previous state also starts the menu.
			if(SingeltonBase<GameManager>.Instance.GetPreviousGameState()!=GameManager.GameState.CRASHED && SingeltonBase<GameManager>.Instance.GetPreviousGameState()!=GameManager.GameState.TIMEOVER)
			{
				SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND,SingeltonBase<GameManager>.Instance.GetPreviousGameState());
				SingeltonBase<MenuManager>.Instance.StartMenu();
			}
			else
			{
				SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND,SingeltonBase<GameManager>.Instance.GetPreviousGameState());
			}
				}

			// Runs after every branch, including the back button. It re-hides the remove-ads offer
			// if ads are now off and refreshes the coin label.
			this.UpdateCoins ();
		
	}
	/// <summary>
	/// Adds the bought coins to UserPrefs.totalCoins, saves, and shows the new total.
	/// </summary>
	public void UpdateCoins(int coins)
	{
		UserPrefs.totalCoins += coins;
		UserPrefs.Save ();
		GameObject.FindWithTag ("lbl_CoinsStoreMenu").GetComponent<Text> ().text = UserPrefs.totalCoins.ToString ();
		Debug.Log("enter in purchase updated ");
	}
	public void Removeads()
	{
				UserPrefs.isIgnoreAds = true;
				UserPrefs.Save ();
				
		}
	
	/// <summary>
	/// Maps a product id to its reward. An empty id removes ads, and each coin package adds the
	/// amount named in its id, so the 8000 package raises totalCoins by 8000. An unrecognised id
	/// only logs and changes nothing.
	/// </summary>
	public void Unlock(string package)
	{
		Debug.Log ("enter in purchase " + package);
		if (package == string.Empty) {
						Removeads ();
						return;
				} else if (package == "com.brilaro.sabertooth.coins2500") {
			Debug.Log("enter in purchase package 1 ");
						UpdateCoins (2500);
						return;
				} else if (package == "com.brilaro.sabertooth.coins8000") {
						UpdateCoins (8000);
						return;
				} else if (package == "com.brilaro.sabertooth.coins11000") {
						UpdateCoins (11000);
						return;
				} else if (package == "com.brilaro.sabertooth.coins23500") {
						UpdateCoins (23500);
						return;
				} else if (package == "com.brilaro.sabertooth.coins40000") {
						UpdateCoins (40000);
						return;
				}
		}
	public void UpdateCoins()
	{
		
		
		if (UserPrefs.isIgnoreAds && GameObject.FindWithTag ("sprite_PurchaseAddRemove")) {
			GameObject.FindWithTag ("sprite_PurchaseAddRemove").SetActive (false);
		}
		
		coinsLabel.GetComponent<Text>().text = UserPrefs.totalCoins.ToString();
	}

}
