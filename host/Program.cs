using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part. Loads the level, then reads commands, one a line, from
/// standard input or the file given as argument, and answers each.
/// </summary>
public static class Program {

	static int logShown;
	// Besides the animals: the joystick visual, thrown objects, pickups, cages and the attack buff's effect.
	static readonly string[] shownTags = { "Single Joystick", "ThrowObjects", "AttackBuffItem", "StealthModeItem", "Cage", "AttackBuff" };

	public static void Main (string[] args) {
		TextReader input = args.Length > 0 ? new StreamReader (args [0]) : Console.In;
		Level.Start ();
		// The first frame: the scripts' Awake and Start, before any command.
		Engine.Step ();
		Console.WriteLine ("Level " + Level.Name + " loaded. Commands: tick S, touch X Y, release, send OBJECT METHOD [ARG ...], show");
		string line;
		while ((line = input.ReadLine ()) != null) {
			if (line.Trim ().Length > 0) {
				try {
					Console.WriteLine (Run (line));
				} catch (Exception e) {
					Console.WriteLine ("error: " + e.Message);
				}
			}
		}
		// The input has ended: the application quits.
		Engine.Quit ();
	}

	/// <summary>Carries out one command and returns its answer.</summary>
	public static string Run (string line) {
		string[] words = line.Trim ().Split (' ', StringSplitOptions.RemoveEmptyEntries);
		float x, y;
		switch (words [0]) {
		case "tick":
			if (words.Length == 2 && float.TryParse (words [1], NumberStyles.Float, CultureInfo.InvariantCulture, out x) && x >= 0) {
				Engine.Run (x);
				return "ok, time " + Time.time.ToString ("0.00", CultureInfo.InvariantCulture);
			}
			return "error: tick takes seconds";
		case "touch":
			if (words.Length == 3 && float.TryParse (words [1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
				&& float.TryParse (words [2], NumberStyles.Float, CultureInfo.InvariantCulture, out y)) {
				Engine.Touch (x, y);
				Engine.Step ();
				return "ok";
			}
			return "error: touch takes X Y";
		case "release":
			Engine.Release ();
			Engine.Step ();
			return "ok";
		case "send":
			return words.Length >= 3 ? Send (words [1], words [2], words.Skip (3).ToArray ()) : "error: send takes OBJECT METHOD [ARG ...]";
		case "show":
			return Show ();
		}
		return "error: unknown command " + words [0];
	}

	static GameObject Active (string name) {
		return Engine.SceneObjects.FirstOrDefault (o => o.activeInHierarchy && o.name == name);
	}

	// What only a paid answer from the billing store reaches (StoreMenuListener), by method and argument count.
	static readonly string[] paidOnly = { "Unlock 1", "UpdateCoins 1", "Removeads 0" };

	static string Send (string objectName, string method, string[] args) {
		if (paidOnly.Contains (method + " " + args.Length)) {
			return "error: " + method + " is reached only through a paid purchase";
		}
		GameObject target = Active (objectName);
		if (target == null) {
			return "error: no active object " + objectName;
		}
		if (args.Length == 0) {
			target.SendMessage (method);
			return "ok";
		}
		// The arguments take the types of the receiving method's parameters, as the editor's event wiring does.
		var receivers = typeof (PlayerController).Assembly.GetTypes ()
			.Where (t => typeof (MonoBehaviour).IsAssignableFrom (t) && target.GetComponent (t) != null)
			.SelectMany (t => t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Where (m => m.Name == method && m.GetParameters ().Length == args.Length)
				.Select (m => new { component = target.GetComponent (t), method = m })).ToList ();
		if (receivers.Count == 0 && args.Length > 1) {
			return "error: " + objectName + " has no " + method + " taking " + args.Length + " arguments";
		}
		Type[] types = receivers.Count > 0 ? receivers [0].method.GetParameters ().Select (p => p.ParameterType).ToArray () : new[] { typeof (string) };
		object[] values = new object[args.Length];
		for (int i = 0; i < args.Length; i++) {
			if (types [i] == typeof (GameObject)) {
				values [i] = Active (args [i]);
				if (values [i] == null) {
					return "error: no active object " + args [i];
				}
			} else {
				try {
					values [i] = Convert.ChangeType (args [i], types [i], CultureInfo.InvariantCulture);
				} catch (Exception) {
					return "error: " + method + " takes a " + types [i].Name;
				}
			}
		}
		if (args.Length == 1) {
			target.SendMessage (method, values [0]);
			return "ok";
		}
		// SendMessage carries one value; a method of several parameters is called as its script's caller would.
		try {
			receivers [0].method.Invoke (receivers [0].component, values);
		} catch (TargetInvocationException e) {
			Debug.LogError (e.InnerException.GetType ().Name + ": " + e.InnerException.Message);
		}
		return "ok";
	}

	/// <summary>What the screen shows, a line an element, then the log lines since the last show.</summary>
	public static string Show () {
		var lines = new System.Collections.Generic.List<string> ();
		var live = Engine.SceneObjects.Where (o => o.activeInHierarchy).ToList ();
		lines.Add ("time " + Format (Time.time));
		foreach (GameObject o in live) {
			Text text = o.GetComponent<Text> ();
			if (text != null && !string.IsNullOrEmpty (text.text)) {
				lines.Add ("text  " + o.name + ": " + text.text.Replace ("\n", " / "));
			}
			CanvasGroup group = o.GetComponent<CanvasGroup> ();
			if (group != null) {
				lines.Add ("panel " + o.name + " alpha " + Format (group.alpha));
			}
			Image image = o.GetComponent<Image> ();
			if (image != null) {
				lines.Add ("image " + o.name + (image.sprite != null ? " sprite " + image.sprite.name : "") + " fill " + Format (image.fillAmount));
			}
			if (o.name.StartsWith ("btn_") || o.name.EndsWith ("Btn") || o.name == "removAds") {
				lines.Add ("button " + o.name);
			}
			if (o.GetComponent<DestroyQuestDetailPanel> () != null) {
				lines.Add ("panel " + o.name + (o.GetComponent<Animator> ().GetBool ("goHide") ? " hidden" : " shown"));
			}
			Slider slider = o.GetComponent<Slider> ();
			if (slider != null) {
				lines.Add ("bar   " + o.transform.parent.name + " health " + Format (slider.value));
			}
			if (o.tag == "Player" || o.tag.EndsWith ("Animal") || o.tag == "CivilianAttack" || o.tag.StartsWith ("SupportPlayer")
				|| shownTags.Contains (o.tag) || o.GetComponent<DestroyPaticles> () != null) {
				Vector3 p = o.transform.position;
				lines.Add ("where " + o.name + " (" + Format (p.x) + ", " + Format (p.z) + ") facing " + Format (o.transform.eulerAngles.y));
			}
		}
		lines.Add ("radar " + string.Join (", ", Engine.Draws.Select (d => d.Value.name + " at (" + Format (d.Key.x) + ", " + Format (d.Key.y) + ")")));
		lines.AddRange (Engine.Log.Skip (logShown).Select (l => "log   " + l));
		logShown = Engine.Log.Count;
		return string.Join (Environment.NewLine, lines);
	}

	static string Format (float value) {
		return value.ToString ("0.##", CultureInfo.InvariantCulture);
	}
}
