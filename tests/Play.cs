using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Starts the level as the host does, with an empty save folder and the game's static state as at
/// launch, and drives it with the host's commands.
/// </summary>
static class Play {

	static List<KeyValuePair<FieldInfo, object>> launch;

	public static void Start () {
		Engine.DataPath = Path.Combine (Path.GetTempPath (), "game-tests", Guid.NewGuid ().ToString ("N"));
		if (launch == null) {
			launch = new List<KeyValuePair<FieldInfo, object>> ();
			foreach (Type type in typeof (PlayerController).Assembly.GetTypes ()) {
				if (!type.IsGenericTypeDefinition) {
					RuntimeHelpers.RunClassConstructor (type.TypeHandle);
					foreach (FieldInfo field in type.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
						if (!field.IsLiteral && !field.IsInitOnly) {
							launch.Add (new KeyValuePair<FieldInfo, object> (field, field.GetValue (null)));
						}
					}
				}
			}
		}
		foreach (var field in launch) {
			field.Key.SetValue (null, field.Value);
			if (!(field.Value is Array)) {
				(field.Value as IList)?.Clear ();
				(field.Value as IDictionary)?.Clear ();
			}
		}
		Level.Start ();
		Engine.Step ();
	}

	/// <summary>One host command; fails the test on an error answer.</summary>
	public static string Run (string command) {
		string answer = Program.Run (command);
		Assert.DoesNotContain ("error", answer);
		return answer;
	}

	public static GameObject Find (string name) {
		return GameObject.Find (name);
	}

	public static T Get<T> (string name) {
		return GameObject.Find (name).GetComponent<T> ();
	}

	public static string Text (string name) {
		return Get<Text> (name).text;
	}

	/// <summary>Puts the object at x, z facing along +z, as a scene edit would.</summary>
	public static void Place (string name, float x, float z) {
		GameObject.Find (name).transform.position = new Vector3 (x, 0, z);
		GameObject.Find (name).transform.rotation = Quaternion.identity;
	}
}
