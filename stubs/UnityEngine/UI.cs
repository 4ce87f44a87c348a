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
		float current = 0f;

		// Kept within 0..1, the slider's default range.
		public float value {
			get { return current; }
			set { current = Mathf.Clamp01 (value); }
		}
	}
}
