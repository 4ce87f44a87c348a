using UnityEngine;

/// <summary>
/// Asks the ad network for an ad unless ads were removed.
/// </summary>
public class AdsManager : SingeltonBase<AdsManager> {

	public void DisplayAd () {
		if (!UserPrefs.isIgnoreAds)
			AdNetwork.ShowInterstitial ("Interstitial");
	}

	public void ShowMopubAdOnLevelEnd () {
		if (!UserPrefs.isIgnoreAds)
			AdNetwork.ShowInterstitial ("LevelEnd");
	}
}
