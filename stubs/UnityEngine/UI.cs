// A stand-in for the Unity engine: the UI components the scripts use. They keep their values;
// nothing is drawn.
namespace UnityEngine
{
	public class Canvas : Behaviour { }

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		float fill = 1f;

		public Sprite sprite;

		// Kept within 0..1.
		public float fillAmount {
			get { return fill; }
			set { fill = Mathf.Clamp01 (value); }
		}
	}

	public class Slider : Behaviour
	{
		float min = 0f, max = 1f, current = 0f;

		public float minValue {
			get { return min; }
			set { min = value; current = Mathf.Clamp (current, min, max); }
		}

		public float maxValue {
			get { return max; }
			set { max = value; current = Mathf.Clamp (current, min, max); }
		}

		// Kept within minValue..maxValue.
		public float value {
			get { return current; }
			set { current = Mathf.Clamp (value, min, max); }
		}
	}
}
