// A stand-in for the Unity engine: art and sound assets, the audio source and the camera. They
// keep their values; nothing is drawn or heard, but AudioSource lists what it played.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class RenderTexture : Texture
	{
		public int width, height, depth;

		public RenderTexture (int width, int height, int depth) {
			this.width = width;
			this.height = height;
			this.depth = depth;
		}

		// The texture rendering goes to; null means the screen.
		public static RenderTexture active { get; set; }
	}

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public RenderTexture targetTexture;

		public void Render () { }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		// Not Unity API: every clip played by Play() or PlayOneShot(clip), in order.
		public List<AudioClip> playedClips = new List<AudioClip> ();

		public void Play () {
			if (clip != null) playedClips.Add (clip);
		}

		public void PlayOneShot (AudioClip clip) {
			if (clip != null) playedClips.Add (clip);
		}
	}
}
