using UnityEngine;

public class SleepController : MonoBehaviour {

	/// <summary>
	/// The time of the last sleep.
	/// </summary>
	public static float timeStamp;
}
