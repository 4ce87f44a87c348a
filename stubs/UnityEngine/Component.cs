// A stand-in for the Unity engine: Component (a part of a GameObject) and Behaviour (a component
// that can be enabled and disabled).
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject gameObjectRef;

		// null for a component made with `new` instead of AddComponent.
		public GameObject gameObject { get { return gameObjectRef; } }

		public Transform transform { get { return gameObjectRef.transform; } }

		// The name of the object the component is on.
		public override string name {
			get { return ReferenceEquals (gameObjectRef, null) ? base.name : gameObjectRef.name; }
			set { if (ReferenceEquals (gameObjectRef, null)) base.name = value; else gameObjectRef.name = value; }
		}

		public bool CompareTag (string tag) { return gameObjectRef.CompareTag (tag); }

		public T GetComponent<T> () { return gameObjectRef.GetComponent<T> (); }

		public T GetComponentInChildren<T> () { return gameObjectRef.GetComponentInChildren<T> (); }

		public void SendMessage (string methodName) { gameObjectRef.SendMessage (methodName); }

		public void SendMessage (string methodName, object value) { gameObjectRef.SendMessage (methodName, value); }

		// Called on a fresh clone after its fields were copied from the source (Instantiate).
		internal virtual void OnCloned (Component source) { }
	}

	public class Behaviour : Component
	{
		bool enabledFlag = true;

		public bool enabled {
			get { return enabledFlag; }
			set { enabledFlag = value; }
		}
	}
}
