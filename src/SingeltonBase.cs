using UnityEngine;

/// <summary>
/// One shared instance per manager type: the scene's T, or a new GameObject with T when there is none.
/// </summary>
public class SingeltonBase<T> : MonoBehaviour where T : MonoBehaviour {

	private static T instance;

	public static T Instance {
		get {
			// A destroyed instance compares == null, so it is looked up again.
			if (instance == null) {
				instance = FindObjectOfType<T> ();
				if (instance == null)
					instance = new GameObject (typeof(T).Name).AddComponent<T> ();
			}
			return instance;
		}
	}
}
