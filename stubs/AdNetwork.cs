// Stands in for the ad network SDK: each ad asked for is recorded and logged; no network.
using System.Collections.Generic;
using UnityEngine;

public static class AdNetwork {

	public static List<string> Shown = new List<string> ();

	public static void ShowInterstitial (string placement) {
		Shown.Add (placement);
		Debug.Log ("Ad: " + placement);
	}
}
