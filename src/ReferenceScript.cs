using UnityEngine;

public class ReferenceScript : MonoBehaviour {

	public Sprite[] sprites;

	/// <summary>
	/// The sprite named key, or null when there is none.
	/// </summary>
	public Sprite GetSprite (string key) {
		foreach (Sprite sprite in sprites) {
			if (sprite != null && sprite.name == key) {
				return sprite;
			}
		}
		return null;
	}
}
