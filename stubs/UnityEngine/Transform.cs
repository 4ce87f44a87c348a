// A stand-in for the Unity engine: Transform, the position, rotation and parent of a GameObject.
// Local values are relative to the parent; there is no scale.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform parentRef;
		internal readonly List<Transform> children = new List<Transform> ();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;

		internal Transform () { }

		public Vector3 localPosition {
			get { return localPos; }
			set { localPos = value; }
		}

		public Quaternion localRotation {
			get { return localRot; }
			set { localRot = value; }
		}

		public Vector3 position {
			get { return ReferenceEquals (parentRef, null) ? localPos : parentRef.position + parentRef.rotation * localPos; }
			set { localPos = ReferenceEquals (parentRef, null) ? value : Quaternion.Inverse (parentRef.rotation) * (value - parentRef.position); }
		}

		public Quaternion rotation {
			get { return ReferenceEquals (parentRef, null) ? localRot : parentRef.rotation * localRot; }
			set { localRot = ReferenceEquals (parentRef, null) ? value : Quaternion.Inverse (parentRef.rotation) * value; }
		}

		// World rotation as Euler angles in 0..360.
		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler (value); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Transform parent {
			get { return parentRef; }
			set { SetParent (value, true); }
		}

		// A child of an asset (prefab) becomes part of that asset.
		public void SetParent (Transform newParent, bool worldPositionStays) {
			for (Transform t = newParent; !ReferenceEquals (t, null); t = t.parentRef)
				if (ReferenceEquals (t, this)) {
					Debug.LogError ("Cannot make a transform a child of itself or of its own children.");
					return;
				}
			Vector3 worldPos = position;
			Quaternion worldRot = rotation;
			if (!ReferenceEquals (parentRef, null)) parentRef.children.Remove (this);
			parentRef = newParent;
			if (!ReferenceEquals (newParent, null)) newParent.children.Add (this);
			if (worldPositionStays) {
				position = worldPos;
				rotation = worldRot;
			}
			if (!ReferenceEquals (newParent, null) && newParent.gameObjectRef.isAsset && !gameObjectRef.isAsset)
				Engine.MakeAsset (gameObjectRef);
		}

		// Rotates by Euler angles in its own space.
		public void Rotate (float xAngle, float yAngle, float zAngle) {
			localRot = localRot * Quaternion.Euler (xAngle, yAngle, zAngle);
		}

		public void LookAt (Transform target) { LookAt (target.position); }

		public void LookAt (Vector3 worldPosition) {
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude < 1e-12f) return;
			rotation = Quaternion.LookRotation (dir, Vector3.up);
		}

		// A direction from local space to world space.
		public Vector3 TransformDirection (Vector3 direction) { return rotation * direction; }

		// A child by name, or a descendant by a path such as "Arm/Hand"; inactive ones too.
		public Transform Find (string name) {
			Transform current = this;
			foreach (string part in name.Split ('/')) {
				Transform next = null;
				foreach (Transform child in current.children)
					if (child.gameObjectRef.name == part) { next = child; break; }
				if (next == null) return null;
				current = next;
			}
			return current;
		}

		public Transform FindChild (string name) { return Find (name); }
	}
}
