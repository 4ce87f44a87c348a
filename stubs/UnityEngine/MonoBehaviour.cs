// A stand-in for the Unity engine: MonoBehaviour (the base of the game's scripts), delayed calls
// by name (Invoke), coroutines and their yield instructions, and [RequireComponent].
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		// Calls the method of that name (public or private, no parameters) after `time` seconds.
		public void Invoke (string methodName, float time) { Engine.Invoke (this, methodName, time); }

		// Runs the routine up to its first yield now; stopped when the object is deactivated.
		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartCoroutine (this, routine); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal Coroutine () { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// Adding the component first adds the components it names, when missing.
	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;

		public RequireComponent (Type requiredComponent) { m_Type0 = requiredComponent; }

		public RequireComponent (Type requiredComponent, Type requiredComponent2) {
			m_Type0 = requiredComponent; m_Type1 = requiredComponent2;
		}

		public RequireComponent (Type requiredComponent, Type requiredComponent2, Type requiredComponent3) {
			m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3;
		}
	}
}
