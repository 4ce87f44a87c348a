// A stand-in for the Unity engine: Animator with bool and float parameters. The level may give it
// clips (AddClip, not Unity API): while a clip's bool is true the clip plays and its animation
// events call methods on the object with SendMessage, as Unity's clips do.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class Animator : Behaviour
	{
		internal sealed class Clip
		{
			public string parameter;
			public float length;
			public bool loop;
			public AnimationEvent[] events;
			public bool playing;
			public double time;
			public bool fromStart;   // the next advance includes events at its start time
		}

		Dictionary<string, bool> bools = new Dictionary<string, bool> ();
		Dictionary<string, float> floats = new Dictionary<string, float> ();
		List<Clip> clips = new List<Clip> ();

		public bool GetBool (string name) {
			bool value;
			return bools.TryGetValue (name, out value) && value;
		}

		public void SetBool (string name, bool value) { bools[name] = value; }

		public float GetFloat (string name) {
			float value;
			return floats.TryGetValue (name, out value) ? value : 0f;
		}

		public void SetFloat (string name, float value) { floats[name] = value; }

		// Not Unity API: a clip played while the bool parameter is true. Each event fires with
		// SendMessage when the clip time reaches it; a looping clip wraps and fires again; the clip
		// restarts from 0 when its bool goes false and then true again.
		public void AddClip (string boolParameter, float length, bool loop, params AnimationEvent[] events) {
			clips.Add (new Clip { parameter = boolParameter, length = length, loop = loop, events = events ?? new AnimationEvent[0] });
		}

		internal override void OnCloned (Component source) {
			Animator src = (Animator)source;
			bools = new Dictionary<string, bool> (src.bools);
			floats = new Dictionary<string, float> (src.floats);
			clips = new List<Clip> ();
			foreach (Clip c in src.clips)
				clips.Add (new Clip { parameter = c.parameter, length = c.length, loop = c.loop, events = c.events });
		}

		// One frame: clips of true bools advance by dt and fire the events they pass.
		internal void Advance (double dt) {
			const double eps = 1e-6;
			if (!enabled) {
				// a disabled animator starts over when enabled again, as Unity's does
				foreach (Clip c in clips) c.playing = false;
				return;
			}
			foreach (Clip c in clips.ToArray ()) {
				if (!GetBool (c.parameter)) { c.playing = false; continue; }
				if (!c.playing) { c.playing = true; c.time = 0; c.fromStart = true; }
				double lo = c.time, hi = c.time + dt;
				bool loInclusive = c.fromStart;
				c.fromStart = false;
				if (!c.loop || c.length <= 0) {
					if (lo >= c.length && !loInclusive) continue;   // finished
					hi = System.Math.Min (hi, System.Math.Max (c.length, 0));
					c.time = hi;
					Fire (c, lo, hi, loInclusive, eps);
					continue;
				}
				List<AnimationEvent> due = new List<AnimationEvent> ();
				while (hi >= c.length - eps) {
					Collect (c, lo, c.length, loInclusive, eps, due);
					hi -= c.length;
					lo = 0;
					loInclusive = true;
				}
				if (hi < 0) hi = 0;
				Collect (c, lo, hi, loInclusive, eps, due);
				c.time = hi;
				foreach (AnimationEvent e in due) Send (e);
			}
		}

		void Fire (Clip c, double lo, double hi, bool loInclusive, double eps) {
			List<AnimationEvent> due = new List<AnimationEvent> ();
			Collect (c, lo, hi, loInclusive, eps, due);
			foreach (AnimationEvent e in due) Send (e);
		}

		static void Collect (Clip c, double lo, double hi, bool loInclusive, double eps, List<AnimationEvent> due) {
			List<AnimationEvent> inWindow = new List<AnimationEvent> ();
			foreach (AnimationEvent e in c.events) {
				bool afterLo = loInclusive ? e.time >= lo - eps : e.time > lo + eps;
				if (afterLo && e.time <= hi + eps) inWindow.Add (e);
			}
			inWindow.Sort ((a, b) => a.time.CompareTo (b.time));
			due.AddRange (inWindow);
		}

		void Send (AnimationEvent e) {
			if (destroyed || gameObject == null || !gameObject.activeInHierarchy) return;
			gameObject.SendMessage (e.functionName);
		}
	}
}
