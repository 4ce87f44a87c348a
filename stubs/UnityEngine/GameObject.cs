// A stand-in for the Unity engine: GameObject, a named, tagged object that holds components and
// can be switched on and off. Inactive objects get no calls and are not found.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool registered;   // known to the engine (not a clone under construction)
		internal bool isAsset;      // a prefab or placeholder: never updated, never found
		bool active = true;
		string tagName = "Untagged";
		readonly Transform tf;

		public GameObject (string name) : this (name, true) { }

		internal GameObject (string name, bool register) {
			this.name = name;
			tf = new Transform ();
			tf.gameObjectRef = this;
			components.Add (tf);
			if (register) Engine.Register (this);
		}

		public Transform transform { get { return tf; } }

		public GameObject gameObject { get { return this; } }

		public string tag {
			get { return tagName; }
			set { tagName = value; }
		}

		public bool CompareTag (string tag) { return tagName == tag; }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && (ReferenceEquals (tf.parentRef, null) || tf.parentRef.gameObjectRef.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			if (active == value) return;
			bool wasActive = activeInHierarchy;
			active = value;
			if (isAsset || destroyed || !registered) return;
			if (!wasActive && activeInHierarchy) Engine.AwakeHierarchy (this);
			else if (wasActive && !activeInHierarchy) Engine.StopCoroutinesOfInactiveObjects ();
		}

		// Also finds a component by a base class or an interface.
		public T GetComponent<T> () {
			foreach (Component c in components)
				if (c is T) return (T)(object)c;
			return default (T);
		}

		public Component GetComponent (Type type) {
			foreach (Component c in components)
				if (type.IsInstanceOfType (c)) return c;
			return null;
		}

		// This object first, then its children depth first; inactive objects are skipped.
		public T GetComponentInChildren<T> () {
			if (!activeInHierarchy) return default (T);
			foreach (Component c in components)
				if (c is T) return (T)(object)c;
			foreach (Transform child in tf.children) {
				T found = child.gameObjectRef.GetComponentInChildren<T> ();
				if (found != null) return found;
			}
			return default (T);
		}

		public T AddComponent<T> () where T : Component {
			return (T)AddComponent (typeof (T));
		}

		// Adds first what [RequireComponent] names; Awake runs at once on an active scene object.
		public Component AddComponent (Type componentType) {
			if (!typeof (Component).IsAssignableFrom (componentType) || componentType.IsAbstract)
				throw new ArgumentException ("AddComponent asking for invalid type " + componentType.Name);
			foreach (RequireComponent req in componentType.GetCustomAttributes (typeof (RequireComponent), true))
				foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (needed != null && GetComponent (needed) == null) AddComponent (needed);
			Component c = (Component)Activator.CreateInstance (componentType, true);
			c.gameObjectRef = this;
			components.Add (c);
			if (registered) Engine.RegisterComponent (c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && registered && !isAsset && activeInHierarchy) Engine.CallAwake (mb);
			return c;
		}

		// Calls the method on every script of this object that has it.
		public void SendMessage (string methodName) { Engine.SendMessage (this, methodName, null); }

		public void SendMessage (string methodName, object value) { Engine.SendMessage (this, methodName, value); }

		// An active object by name, or by a path such as "Parent/Child".
		public static GameObject Find (string name) {
			if (name.Contains ("/")) {
				string[] parts = name.TrimStart ('/').Split (new[] { '/' }, 2);
				foreach (GameObject go in Engine.SceneObjectList ()) {
					if (go.name != parts[0]) continue;
					Transform t = parts.Length > 1 ? go.transform.Find (parts[1]) : go.transform;
					if (t != null && t.gameObjectRef.activeInHierarchy) return t.gameObjectRef;
				}
				return null;
			}
			foreach (GameObject go in Engine.ActiveObjects ())
				if (go.name == name) return go;
			return null;
		}

		public static GameObject FindWithTag (string tag) { return FindGameObjectWithTag (tag); }

		public static GameObject FindGameObjectWithTag (string tag) {
			foreach (GameObject go in Engine.ActiveObjects ())
				if (go.tagName == tag) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			List<GameObject> found = new List<GameObject> ();
			foreach (GameObject go in Engine.ActiveObjects ())
				if (go.tagName == tag) found.Add (go);
			return found.ToArray ();
		}
	}
}
