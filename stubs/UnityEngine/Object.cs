// A stand-in for the Unity engine: UnityEngine.Object, the base of everything the engine owns,
// with Unity's null rule (a destroyed object compares equal to null and is false as a bool).
namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal int id = NextId ();
		internal bool destroyed;
		string objectName = "";

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		internal static int NextId () { return ++lastId; }

		internal static bool IsNull (Object o) {
			return ReferenceEquals (o, null) || o.destroyed;
		}

		public static bool operator == (Object a, Object b) {
			bool aNull = IsNull (a), bNull = IsNull (b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }

		public static implicit operator bool (Object o) { return !IsNull (o); }

		public override bool Equals (object other) {
			if (!ReferenceEquals (other, null) && !(other is Object)) return false;
			return this == (Object)other;
		}

		public override int GetHashCode () { return id; }

		public override string ToString () {
			return IsNull (this) ? "null" : name + " (" + GetType ().FullName + ")";
		}

		// Removed at the end of the current frame.
		public static void Destroy (Object obj) { Engine.ScheduleDestroy (obj, 0f); }

		// Removed at the end of the frame t seconds from now.
		public static void Destroy (Object obj, float t) { Engine.ScheduleDestroy (obj, t); }

		// A GameObject is copied with its children and components and named "Name(Clone)".
		public static Object Instantiate (Object original) {
			return Engine.Clone (original, null, null);
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			return Engine.Clone (original, position, rotation);
		}

		// The first component of type T on an active scene object, or null.
		public static T FindObjectOfType<T> () where T : Object {
			foreach (GameObject go in Engine.ActiveObjects ())
				foreach (Component c in go.components)
					if (c is T) return (T)(Object)c;
			return null;
		}
	}
}
