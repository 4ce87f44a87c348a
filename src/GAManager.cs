/*
 * A singleton that forwards named design events to Analytics.DesignEvent.
 */
using UnityEngine;

public class GAManager : SingeltonBase<GAManager> {

	public void LogDesignEvent (string name) {
		Analytics.DesignEvent (name);
	}
}
