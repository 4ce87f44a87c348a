// A stand-in for the Unity engine: the engine's own part. Engine (not Unity API) is what the host,
// the tests and the level builder use to drive the stand-in: the frame loop, quitting, levels, prefabs,
// touches and what the game logged and drew. The rest of this file keeps the scene, the pending
// calls and the trigger contacts, and calls the scripts' messages by reflection, catching and
// logging their exceptions as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		internal const double StepSeconds = 0.02;
		const double Eps = 1e-6;

		internal static int frame;
		internal static double now;
		internal static string pendingLevel;
		internal static UnityEngine.Touch? currentTouch;

		static readonly List<GameObject> objects = new List<GameObject> ();     // scene objects and assets
		static readonly List<Component> components = new List<Component> ();   // in order of creation
		static readonly Dictionary<string, Action> levels = new Dictionary<string, Action> ();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject> ();
		static readonly Dictionary<string, GameObject> placeholders = new Dictionary<string, GameObject> ();
		static readonly List<Invocation> invokes = new List<Invocation> ();
		static readonly List<Routine> routines = new List<Routine> ();
		static readonly List<PendingDestroy> destroys = new List<PendingDestroy> ();
		static readonly Dictionary<long, Contact> contacts = new Dictionary<long, Contact> ();
		static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo> ();
		static long invokeCount;
		static bool inCoroutinePhase;
		static Vector2? pendingTouch;
		static bool pendingRelease, fingerDown;
		static Vector2 fingerPos;

		sealed class Invocation { public MonoBehaviour target; public MethodInfo method; public string name; public double due; public long order; }
		sealed class Routine { public MonoBehaviour owner; public IEnumerator body; public int readyFrame; public double readyTime; }
		sealed class PendingDestroy { public Object target; public double due; }
		sealed class Contact { public Collider a, b; public bool trigger; }

		// ---------------- host-facing extras ----------------

		// Debug.Log/LogError/LogWarning lines (LogError prefixed "Error: ") and scripts' exceptions.
		public static List<string> Log { get; } = new List<string> ();

		// The GUI.DrawTexture calls of the last OnGUI pass.
		public static List<KeyValuePair<Rect, Texture>> Draws { get; } = new List<KeyValuePair<Rect, Texture>> ();

		// What Application.persistentDataPath returns.
		public static string DataPath { get; set; } = DefaultDataPath ();

		// All live scene objects, active or not.
		public static IEnumerable<GameObject> SceneObjects { get { return SceneObjectList (); } }

		// An empty scene at time 0: no prefabs, levels, touches, log, draws or pending calls.
		public static void Reset () {
			foreach (GameObject go in objects) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear ();
			components.Clear ();
			levels.Clear ();
			prefabs.Clear ();
			placeholders.Clear ();
			invokes.Clear ();
			routines.Clear ();
			destroys.Clear ();
			contacts.Clear ();
			pendingLevel = null;
			frame = 0;
			now = 0;
			currentTouch = null;
			pendingTouch = null;
			pendingRelease = false;
			fingerDown = false;
			Log.Clear ();
			Draws.Clear ();
			RenderTexture.active = null;
		}

		// One frame of 0.02 s.
		public static void Step () {
			frame++;
			// Every frame here is exactly 0.02 s and FixedUpdate runs once per frame, unlike
			// Unity, where frame time varies and FixedUpdate may run zero or several times a
			// frame.
			now = frame * StepSeconds;
			UpdateTouch ();
			StartPhase ();
			foreach (Component c in components.ToArray ()) {
				Animator animator = c as Animator;
				if (animator != null && !animator.destroyed && InActiveScene (animator.gameObjectRef)) animator.Advance (StepSeconds);
			}
			// Trigger and collision messages go out before FixedUpdate here; Unity sends them
			// after FixedUpdate, with its physics step.
			PhysicsPhase ();
			Broadcast ("FixedUpdate");
			Broadcast ("Update");
			Broadcast ("LateUpdate");
			Draws.Clear ();
			// OnGUI runs once per frame here, while Unity calls it once for each GUI event, often
			// several times a frame.
			Broadcast ("OnGUI");
			InvokePhase ();
			// Coroutines resume after OnGUI and Invoke calls here; Unity resumes yield-null and
			// WaitForSeconds coroutines after Update and before LateUpdate.
			CoroutinePhase ();
			DestroyPhase ();
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevel (level);
			}
		}

		public static void Run (float seconds) {
			int steps = (int)Math.Round (seconds / StepSeconds);
			for (int i = 0; i < steps; i++) Step ();
		}

		// The application quits: OnApplicationQuit to every running script.
		public static void Quit () { Broadcast ("OnApplicationQuit"); }

		public static void RegisterLevel (string name, Action build) { levels[name] = build; }

		// Destroys every scene object at once and builds the level registered under the name.
		public static void LoadLevel (string name) {
			Action build;
			if (!levels.TryGetValue (name, out build)) {
				Debug.LogError ("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in SceneObjectList ()) {
				foreach (Component c in go.components) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.awoken) CallMessage (mb, "OnDestroy", null);
				}
			}
			foreach (GameObject go in SceneObjectList ()) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.RemoveAll (go => go.destroyed);
			components.RemoveAll (c => c.destroyed);
			invokes.RemoveAll (i => i.target.destroyed);
			routines.RemoveAll (r => r.owner.destroyed);
			destroys.RemoveAll (d => d.target.destroyed);
			contacts.Clear ();
			build ();
		}

		// Resources.Load(path) returns the prefab, which is taken out of the scene (an asset).
		public static void RegisterPrefab (string path, GameObject prefab) {
			MakeAsset (prefab);
			prefabs[path] = prefab;
		}

		// Takes the object and its children out of the scene (an asset, for prefab fields).
		public static GameObject MakePrefab (GameObject go) {
			MakeAsset (go);
			return go;
		}

		// The first finger goes down (Began on the next frame) or moves there (Moved, or
		// Stationary when it stays in place).
		public static void Touch (float x, float y) {
			pendingTouch = new Vector2 (x, y);
		}

		// The finger lifts: Ended for one frame, then no touch.
		public static void Release () {
			pendingRelease = true;
		}

		// ---------------- the scene ----------------

		internal static void Register (GameObject go) {
			go.registered = true;
			objects.Add (go);
			foreach (Component c in go.components) components.Add (c);
		}

		internal static void RegisterComponent (Component c) { components.Add (c); }

		internal static List<GameObject> SceneObjectList () {
			return objects.Where (go => !go.destroyed && !go.isAsset).ToList ();
		}

		// Active scene objects, for lookups that call no script.
		internal static IEnumerable<GameObject> ActiveObjects () {
			for (int i = 0; i < objects.Count; i++)
				if (InActiveScene (objects[i])) yield return objects[i];
		}

		internal static List<Collider> ActiveColliders () {
			List<Collider> found = new List<Collider> ();
			foreach (Component c in components) {
				Collider col = c as Collider;
				if (col != null && col.enabled && !col.destroyed && InActiveScene (col.gameObjectRef)) found.Add (col);
			}
			return found;
		}

		static bool InActiveScene (GameObject go) {
			return !ReferenceEquals (go, null) && go.registered && !go.destroyed && !go.isAsset && go.activeInHierarchy;
		}

		internal static void MakeAsset (GameObject go) {
			Transform t = go.transform;
			if (!ReferenceEquals (t.parentRef, null) && !t.parentRef.gameObjectRef.isAsset) {
				RemoveRef (t.parentRef.children, t);
				t.parentRef = null;
			}
			MarkAsset (go);
			invokes.RemoveAll (i => !ReferenceEquals (i.target.gameObjectRef, null) && i.target.gameObjectRef.isAsset);
			routines.RemoveAll (r => !ReferenceEquals (r.owner.gameObjectRef, null) && r.owner.gameObjectRef.isAsset);
		}

		static void MarkAsset (GameObject go) {
			go.isAsset = true;
			foreach (Transform child in go.transform.children) MarkAsset (child.gameObjectRef);
		}

		internal static Object LoadResource (string path) {
			GameObject prefab;
			if (prefabs.TryGetValue (path, out prefab) && !prefab.destroyed) return prefab;
			GameObject placeholder;
			if (!placeholders.TryGetValue (path, out placeholder)) {
				// A path with no registered prefab gives an inactive placeholder GameObject named
				// after the last path part, one per path, unlike Unity's Resources.Load, which
				// returns null.
				placeholder = new GameObject (path.Substring (path.LastIndexOf ('/') + 1), false);
				placeholder.isAsset = true;
				Register (placeholder);
				placeholders[path] = placeholder;
			}
			return placeholder;
		}

		static void RemoveRef<T> (List<T> list, T item) where T : class {
			int i = list.FindIndex (x => ReferenceEquals (x, item));
			if (i >= 0) list.RemoveAt (i);
		}

		// ---------------- Instantiate ----------------

		// Copies a GameObject (or the object of a component) with its children and components. All
		// fields are copied; a reference to a part of the source hierarchy points to the same part
		// of the clone (inside arrays and lists too). The clone is a live scene object.
		internal static Object Clone (Object original, Vector3? position, Quaternion? rotation) {
			if (Object.IsNull (original)) throw new ArgumentException ("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			Component sourceComponent = original as Component;
			if (!ReferenceEquals (sourceComponent, null)) source = sourceComponent.gameObjectRef;
			if (ReferenceEquals (source, null)) return CloneAsset (original);

			Dictionary<Object, Object> map = new Dictionary<Object, Object> (ReferenceEqualityComparer.Instance);
			List<Component[]> pairs = new List<Component[]> ();
			List<GameObject> created = new List<GameObject> ();
			GameObject root = CopyTree (source, null, map, pairs, created);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = position ?? source.transform.position;
			root.transform.localRotation = rotation ?? source.transform.rotation;
			foreach (Component[] pair in pairs) {
				// Every field is copied here, private and non-serialized ones included; Unity's
				// Instantiate copies only serialized fields and leaves the others at their
				// defaults.
				CopyFields (pair[0], pair[1], map);
				pair[1].OnCloned (pair[0]);
			}
			foreach (GameObject go in created) Register (go);
			AwakeHierarchy (root);
			return ReferenceEquals (sourceComponent, null) ? root : map[sourceComponent];
		}

		static GameObject CopyTree (GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component[]> pairs, List<GameObject> created) {
			GameObject go = new GameObject (source.name, false);
			created.Add (go);
			go.tag = source.tag;
			if (!source.activeSelf) go.SetActive (false);
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			if (!ReferenceEquals (parent, null)) {
				go.transform.parentRef = parent;
				parent.children.Add (go.transform);
			}
			foreach (Component c in source.components) {
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance (c.GetType (), true);
				copy.gameObjectRef = go;
				go.components.Add (copy);
				map[c] = copy;
				pairs.Add (new[] { c, copy });
			}
			foreach (Transform child in source.transform.children)
				CopyTree (child.gameObjectRef, go.transform, map, pairs, created);
			return go;
		}

		// Every instance field of the component's own classes (Behaviour's enabled included);
		// the engine's bookkeeping in Object, Component and MonoBehaviour is not copied.
		static void CopyFields (Component from, Component to, Dictionary<Object, Object> map) {
			for (Type t = from.GetType (); t != typeof (Component); t = t.BaseType) {
				if (t == typeof (MonoBehaviour)) continue;
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue (to, Remap (f.GetValue (from), map));
			}
		}

		static object Remap (object value, Dictionary<Object, Object> map) {
			Object o = value as Object;
			Object mapped;
			if (!ReferenceEquals (o, null) && map.TryGetValue (o, out mapped)) return mapped;
			Array array = value as Array;
			if (array != null) {
				Array copy = (Array)array.Clone ();
				if (array.Rank == 1 && !array.GetType ().GetElementType ().IsValueType)
					for (int i = 0; i < copy.Length; i++) copy.SetValue (RemapElement (copy.GetValue (i), map), i);
				return copy;
			}
			if (value != null && value.GetType ().IsGenericType && value.GetType ().GetGenericTypeDefinition () == typeof (List<>)) {
				IList copy = (IList)Activator.CreateInstance (value.GetType ());
				foreach (object item in (IList)value) copy.Add (RemapElement (item, map));
				return copy;
			}
			return value;
		}

		static object RemapElement (object item, Dictionary<Object, Object> map) {
			Object o = item as Object;
			Object mapped;
			return !ReferenceEquals (o, null) && map.TryGetValue (o, out mapped) ? mapped : item;
		}

		// Instantiate of a texture, clip or the like: a copy named "Name(Clone)".
		static Object CloneAsset (Object original) {
			Object copy = (Object)RuntimeHelpers.GetUninitializedObject (original.GetType ());
			for (Type t = original.GetType (); t != typeof (Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue (copy, f.GetValue (original));
			copy.id = Object.NextId ();
			copy.name = original.name + "(Clone)";
			return copy;
		}

		// ---------------- Destroy ----------------

		internal static void ScheduleDestroy (Object obj, float t) {
			if (Object.IsNull (obj)) return;
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (!ReferenceEquals (c, null)) go = c.gameObjectRef;
			if (!ReferenceEquals (go, null) && go.isAsset) {
				Debug.LogError ("Destroying assets is not permitted to avoid data loss.");
				return;
			}
			destroys.Add (new PendingDestroy { target = obj, due = now + Math.Max (0f, t) });
		}

		static void DestroyPhase () {
			List<PendingDestroy> due = destroys.Where (d => d.due <= now + Eps).ToList ();
			destroys.RemoveAll (d => due.Contains (d));
			foreach (PendingDestroy d in due) DestroyNow (d.target);
		}

		static void DestroyNow (Object obj) {
			if (Object.IsNull (obj)) return;
			GameObject go = obj as GameObject;
			if (!ReferenceEquals (go, null)) {
				Transform parent = go.transform.parentRef;
				if (!ReferenceEquals (parent, null)) RemoveRef (parent.children, go.transform);
				DestroyTree (go);
				return;
			}
			Component c = obj as Component;
			if (ReferenceEquals (c, null)) {
				obj.destroyed = true;
				return;
			}
			if (c is Transform) {
				Debug.LogError ("Destroying the transform component is not allowed. Use Destroy on the game object instead.");
				return;
			}
			DestroyComponent (c);
		}

		static void DestroyTree (GameObject go) {
			foreach (Transform child in go.transform.children.ToArray ()) DestroyTree (child.gameObjectRef);
			foreach (Component c in go.components.ToArray ()) DestroyComponent (c);
			go.destroyed = true;
			RemoveRef (objects, go);
		}

		static void DestroyComponent (Component c) {
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken && !mb.destroyed) CallMessage (mb, "OnDestroy", null);
			c.destroyed = true;
			if (!ReferenceEquals (c.gameObjectRef, null) && !(c is Transform)) RemoveRef (c.gameObjectRef.components, c);
			RemoveRef (components, c);
			invokes.RemoveAll (i => ReferenceEquals (i.target, c));
			routines.RemoveAll (r => ReferenceEquals (r.owner, c));
		}

		// ---------------- Awake, Start and the other messages ----------------

		internal static void CallAwake (MonoBehaviour mb) {
			mb.awoken = true;
			CallMessage (mb, "Awake", null);
		}

		// Awake for the scripts of an object (and its children) that has become active.
		internal static void AwakeHierarchy (GameObject go) {
			if (!InActiveScene (go)) return;
			foreach (Component c in go.components.ToArray ()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.awoken && !mb.destroyed && go.activeInHierarchy) CallAwake (mb);
			}
			foreach (Transform child in go.transform.children.ToArray ()) AwakeHierarchy (child.gameObjectRef);
		}

		// Start, once, for enabled scripts of active objects that have not had it yet.
		static void StartPhase () {
			for (int i = 0; i < components.Count; i++) {
				MonoBehaviour mb = components[i] as MonoBehaviour;
				if (mb == null || mb.destroyed || !InActiveScene (mb.gameObjectRef)) continue;
				if (!mb.awoken) CallAwake (mb);
				if (!mb.started && mb.enabled && !mb.destroyed && InActiveScene (mb.gameObjectRef)) {
					mb.started = true;
					CallMessage (mb, "Start", null);
				}
			}
		}

		// A message to every enabled, started script of an active object.
		static void Broadcast (string message) {
			foreach (Component c in components.ToArray ()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || !mb.started || !mb.enabled || mb.destroyed || !InActiveScene (mb.gameObjectRef)) continue;
				CallMessage (mb, message, null);
			}
		}

		static void CallMessage (MonoBehaviour mb, string message, object arg) {
			MethodInfo m = FindMessage (mb.GetType (), message);
			if (m == null) return;
			try {
				object result = m.Invoke (mb, m.GetParameters ().Length == 0 ? null : new[] { arg });
				IEnumerator routine = result as IEnumerator;
				if (routine != null) StartCoroutine (mb, routine);
			} catch (Exception e) {
				LogException (e);
			}
		}

		// A message method (public or private, on the class or a base) with no parameter or one.
		static MethodInfo FindMessage (Type type, string message) {
			(Type, string) key = (type, message);
			MethodInfo found;
			if (messageCache.TryGetValue (key, out found)) return found;
			found = Methods (type, message).FirstOrDefault (m => m.GetParameters ().Length <= 1);
			messageCache[key] = found;
			return found;
		}

		// Methods of that name declared by the script's own classes, the most derived first.
		static IEnumerable<MethodInfo> Methods (Type type, string name) {
			for (Type t = type; t != null && t != typeof (MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name) yield return m;
		}

		internal static void SendMessage (GameObject go, string methodName, object value) {
			if (!go.activeInHierarchy) return;
			int receivers = 0;
			foreach (Component c in go.components.ToArray ()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				MethodInfo zero = null, one = null;
				foreach (MethodInfo m in Methods (mb.GetType (), methodName)) {
					ParameterInfo[] ps = m.GetParameters ();
					if (ps.Length == 0 && zero == null) zero = m;
					else if (ps.Length == 1 && one == null &&
						(value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType (value))) one = m;
				}
				MethodInfo chosen = value != null ? (one ?? zero) : (zero ?? one);
				if (chosen == null) continue;
				receivers++;
				try {
					chosen.Invoke (mb, chosen.GetParameters ().Length == 0 ? null : new[] { value });
				} catch (Exception e) {
					LogException (e);
				}
			}
			if (receivers == 0) Debug.LogError ("SendMessage " + methodName + " has no receiver!");
		}

		static void LogException (Exception e) {
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			string where = "";
			if (e.StackTrace != null) where = " (" + e.StackTrace.Split ('\n')[0].Trim () + ")";
			Log.Add ("Exception: " + e.GetType ().Name + ": " + e.Message + where);
		}

		// ---------------- Invoke ----------------

		internal static void Invoke (MonoBehaviour target, string methodName, float time) {
			MethodInfo m = Methods (target.GetType (), methodName).FirstOrDefault (x => x.GetParameters ().Length == 0);
			if (m == null) {
				Debug.LogError ("Trying to Invoke method: " + target.GetType ().Name + "." + methodName + " couldn't be called.");
				return;
			}
			invokes.Add (new Invocation { target = target, method = m, name = methodName, due = now + Math.Max (0f, time), order = ++invokeCount });
		}

		static void InvokePhase () {
			List<Invocation> due = invokes.Where (i => i.due <= now + Eps).OrderBy (i => i.due).ThenBy (i => i.order).ToList ();
			foreach (Invocation i in due) {
				if (!invokes.Remove (i) || i.target.destroyed) continue;
				try {
					i.method.Invoke (i.target, null);
				} catch (Exception e) {
					LogException (e);
				}
			}
		}

		// ---------------- coroutines ----------------

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator body) {
			GameObject go = owner.gameObjectRef;
			if (!ReferenceEquals (go, null) && !go.activeInHierarchy) {
				Debug.LogError ("Coroutine couldn't be started because the the game object '" + go.name + "' is inactive!");
				return null;
			}
			Routine r = new Routine { owner = owner, body = body };
			if (Resume (r) && (ReferenceEquals (go, null) || go.activeInHierarchy) && !owner.destroyed) routines.Add (r);
			return new Coroutine ();
		}

		// Runs the routine to its next yield; false when it has ended.
		static bool Resume (Routine r) {
			try {
				if (!r.body.MoveNext ()) return false;
			} catch (Exception e) {
				LogException (e);
				return false;
			}
			object yielded = r.body.Current;
			WaitForSeconds wait = yielded as WaitForSeconds;
			r.readyTime = wait != null ? now + wait.seconds : 0;
			r.readyFrame = yielded is WaitForEndOfFrame && !inCoroutinePhase ? frame : frame + 1;
			return true;
		}

		static void CoroutinePhase () {
			inCoroutinePhase = true;
			foreach (Routine r in routines.ToArray ()) {
				if (!routines.Contains (r) || r.readyFrame > frame || now + Eps < r.readyTime) continue;
				if (!Resume (r)) routines.Remove (r);
			}
			inCoroutinePhase = false;
		}

		// Coroutines stop when their object is deactivated.
		internal static void StopCoroutinesOfInactiveObjects () {
			routines.RemoveAll (r => !ReferenceEquals (r.owner.gameObjectRef, null) && !r.owner.gameObjectRef.activeInHierarchy);
		}

		// ---------------- physics messages ----------------

		// Overlapping pairs of colliders of different hierarchies: with a trigger, Enter on the
		// first step, Stay after, Exit when they part (sent to the sides still there); two solid
		// ones with a Rigidbody on either side, OnCollisionEnter on the first step.
		static void PhysicsPhase () {
			List<Collider> cols = ActiveColliders ();
			Shape[] shapes = cols.Select (c => c.GetShape ()).ToArray ();
			GameObject[] roots = cols.Select (c => Root (c.gameObjectRef)).ToArray ();
			HashSet<long> touching = new HashSet<long> ();
			for (int i = 0; i < cols.Count; i++) {
				for (int j = i + 1; j < cols.Count; j++) {
					Collider a = cols[i], b = cols[j];
					if (ReferenceEquals (roots[i], roots[j]) || !Physics.Overlap (shapes[i], shapes[j])) continue;
					long key = a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
					touching.Add (key);
					Contact contact;
					if (contacts.TryGetValue (key, out contact)) {
						if (contact.trigger) {
							SendPhysics (a.gameObjectRef, "OnTriggerStay", b);
							SendPhysics (b.gameObjectRef, "OnTriggerStay", a);
						}
						continue;
					}
					// A trigger contact sends messages here even when neither side has a
					// Rigidbody; Unity sends trigger messages only when one side has one.
					contact = new Contact { a = a, b = b, trigger = a.isTrigger || b.isTrigger };
					contacts[key] = contact;
					if (contact.trigger) {
						SendPhysics (a.gameObjectRef, "OnTriggerEnter", b);
						SendPhysics (b.gameObjectRef, "OnTriggerEnter", a);
					} else if (HasRigidbody (a) || HasRigidbody (b)) {
						// Only OnCollisionEnter is sent, once per contact; Unity also sends
						// OnCollisionStay and OnCollisionExit.
						SendPhysics (a.gameObjectRef, "OnCollisionEnter", new Collision (b));
						SendPhysics (b.gameObjectRef, "OnCollisionEnter", new Collision (a));
					}
				}
			}
			foreach (long key in contacts.Keys.ToList ()) {
				if (touching.Contains (key)) continue;
				Contact contact = contacts[key];
				contacts.Remove (key);
				if (!contact.trigger) continue;
				SendPhysics (contact.a.gameObjectRef, "OnTriggerExit", contact.b);
				SendPhysics (contact.b.gameObjectRef, "OnTriggerExit", contact.a);
			}
		}

		// As in Unity, physics messages reach disabled scripts too (not inactive objects).
		static void SendPhysics (GameObject go, string message, object other) {
			if (!InActiveScene (go)) return;
			foreach (Component c in go.components.ToArray ()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed) CallMessage (mb, message, other);
			}
		}

		static GameObject Root (GameObject go) {
			Transform t = go.transform;
			while (!ReferenceEquals (t.parentRef, null)) t = t.parentRef;
			return t.gameObjectRef;
		}

		static bool HasRigidbody (Collider c) {
			for (Transform t = c.transform; !ReferenceEquals (t, null); t = t.parentRef)
				if (t.gameObjectRef.GetComponent<Rigidbody> () != null) return true;
			return false;
		}

		// ---------------- touches ----------------

		static void UpdateTouch () {
			if (fingerDown) {
				bool moved = pendingTouch.HasValue && (pendingTouch.Value.x != fingerPos.x || pendingTouch.Value.y != fingerPos.y);
				if (pendingTouch.HasValue) fingerPos = pendingTouch.Value;
				if (pendingRelease) {
					currentTouch = MakeTouch (TouchPhase.Ended);
					fingerDown = false;
					pendingRelease = false;
				} else {
					currentTouch = MakeTouch (moved ? TouchPhase.Moved : TouchPhase.Stationary);
				}
			} else if (pendingTouch.HasValue) {
				fingerPos = pendingTouch.Value;
				fingerDown = true;
				currentTouch = MakeTouch (TouchPhase.Began);
			} else {
				currentTouch = null;
				pendingRelease = false;
			}
			pendingTouch = null;
		}

		static UnityEngine.Touch MakeTouch (TouchPhase phase) {
			// There is only ever one touch here, with no finger id, while Unity tracks several
			// touches at once.
			return new UnityEngine.Touch { position = fingerPos, phase = phase };
		}

		static string DefaultDataPath () {
			string dir = Environment.GetEnvironmentVariable ("GAME_DATA_DIR");
			// Unity's persistentDataPath is a per-platform user folder; here it is GAME_DATA_DIR
			// or, when that is unset or empty, a save folder in the working directory.
			return string.IsNullOrEmpty (dir) ? Path.Combine (Directory.GetCurrentDirectory (), "save") : dir;
		}
	}
}
