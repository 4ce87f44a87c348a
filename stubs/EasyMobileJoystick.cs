// Stands in for the touch joystick component: position (x, y in -1..1) follows the first
// touch's offset from where it began, over a 100 pixel radius, clamped to the unit circle;
// zero when no finger is down.
using UnityEngine;

public class EasyMobileJoystick : MonoBehaviour {

	public Vector2 position;

	private const float radius = 100f;
	private Vector2 start;
	private bool touching;

	void Update () {
		if (Input.touchCount == 0) {
			touching = false;
			position = new Vector2 (0, 0);
			return;
		}
		Touch touch = Input.GetTouch (0);
		if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
			touching = false;
			position = new Vector2 (0, 0);
			return;
		}
		if (touch.phase == TouchPhase.Began || !touching) {
			start = touch.position;
			touching = true;
		}
		float x = (touch.position.x - start.x) / radius;
		float y = (touch.position.y - start.y) / radius;
		float length = Mathf.Sqrt (x * x + y * y);
		if (length > 1f) {
			x /= length;
			y /= length;
		}
		position = new Vector2 (x, y);
	}
}
