// Stands in for the analytics SDK: each design event is recorded and logged; no network.
using System.Collections.Generic;
using UnityEngine;

public static class Analytics {

	public static List<string> Events = new List<string> ();

	public static void DesignEvent (string name) {
		Events.Add (name);
		Debug.Log ("Analytics: " + name);
	}
}
