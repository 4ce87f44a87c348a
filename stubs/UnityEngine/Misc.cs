// A stand-in for the Unity engine: time, touch input, the screen, immediate-mode GUI drawing,
// the log, resources and level loading. See Engine for how the host drives them.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		// Seconds since the start, advanced 0.02 s by each Engine.Step.
		public static float time { get { return (float)Engine.now; } }

		public static float deltaTime { get { return (float)Engine.StepSeconds; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static int touchCount { get { return Engine.currentTouch.HasValue ? 1 : 0; } }

		public static Touch GetTouch (int index) {
			if (index != 0 || !Engine.currentTouch.HasValue)
				throw new System.ArgumentException ("Index out of bounds.");
			return Engine.currentTouch.Value;
		}
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public static class GUI
	{
		// Recorded in Engine.Draws (what this frame's OnGUI pass drew).
		public static void DrawTexture (Rect position, Texture image) { DrawTexture (position, image, ScaleMode.StretchToFill); }

		public static void DrawTexture (Rect position, Texture image, ScaleMode scaleMode) {
			if (image == null) {
				Debug.LogWarning ("null texture passed to GUI.DrawTexture");
				return;
			}
			Engine.Draws.Add (new KeyValuePair<Rect, Texture> (position, image));
		}
	}

	public static class Debug
	{
		public static void Log (object message) { Engine.Log.Add (Format (message)); }

		public static void LogWarning (object message) { Engine.Log.Add (Format (message)); }

		public static void LogError (object message) { Engine.Log.Add ("Error: " + Format (message)); }

		static string Format (object message) { return message == null ? "Null" : message.ToString (); }
	}

	public static class Resources
	{
		// The prefab registered under the path; with none, a blank placeholder object named
		// after the last part of the path (missing art), the same one each time.
		public static Object Load (string path) { return Engine.LoadResource (path); }

		public static void UnloadUnusedAssets () { }
	}

	public static class Application
	{
		// The level registered under this name is loaded at the end of the current frame.
		public static void LoadLevel (string name) { Engine.pendingLevel = name; }

		public static string persistentDataPath { get { return Engine.DataPath; } }
	}
}

namespace UnityEngine.SceneManagement
{
	// Present so that `using UnityEngine.SceneManagement;` compiles; the scripts call nothing here.
	public static class SceneManager { }
}
