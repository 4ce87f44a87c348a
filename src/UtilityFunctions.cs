using UnityEngine;

public static class UtilityFunctions {

	/// <summary>
	/// Maps value from oldMin..oldMax onto newMin..newMax (not clamped).
	/// </summary>
	public static float scale (float oldMin, float oldMax, float newMin, float newMax, float value) {
		return newMin + (value - oldMin) * (newMax - newMin) / (oldMax - oldMin);
	}

	/// <summary>
	/// Per-axis difference of a's and b's euler angles, each in -180..180.
	/// </summary>
	public static Vector3 EulerAnglesBetween (Quaternion a, Quaternion b) {
		Vector3 ea = a.eulerAngles;
		Vector3 eb = b.eulerAngles;
		return new Vector3 (Wrap (ea.x - eb.x), Wrap (ea.y - eb.y), Wrap (ea.z - eb.z));
	}

	private static float Wrap (float angle) {
		angle %= 360f;
		if (angle > 180f)
			angle -= 360f;
		else if (angle < -180f)
			angle += 360f;
		return angle;
	}
}
