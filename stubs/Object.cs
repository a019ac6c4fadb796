// Stand-in for Unity's scene objects (not Unity's code): GameObject, its components, Transform and
// MonoBehaviour, with only the members that src/ calls and what a host needs to build a scene.
// Engine.cs runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	/// <summary>
	/// The class's own code runs no callbacks, so any setup happens in the engine that drives it.
	/// </summary>
	public class Object {
		internal bool destroyed;

		public virtual string name { get; set; }

		/// <summary>False for null or destroyed, as in Unity.</summary>
		public static implicit operator bool (Object o) => o != null && !o.destroyed;

		internal Object Copy () => (Object)MemberwiseClone ();

		/// <summary>An active clone of original's object, its components' fields and its children.</summary>
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			GameObject clone = Clone (source, null);
			clone.name = source.name + "(Clone)";
			clone.active = true;
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			if (Engine.playing)
				Engine.WakeTree (clone);
			return original is GameObject ? (T)(Object)clone : (T)(Object)clone.components[source.components.IndexOf ((Component)(Object)original)];
		}

		static GameObject Clone (GameObject source, Transform parent)
		{
			GameObject clone = new GameObject (source.name) { tag = source.tag, layer = source.layer, active = source.active };
			clone.transform.SetParent (parent);
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localRotation = source.transform.localRotation;
			foreach (Component c in source.components.Skip (1)) {
				// MemberwiseClone is a shallow copy, so a copied component's fields that point at
				// objects or components inside the cloned tree still point at the originals;
				// Unity's Instantiate remaps such references to the clones.
				Component copy = (Component)c.Copy ();
				copy.gameObject = clone;
				copy.awoken = copy.started = false;
				clone.components.Add (copy);
			}
			foreach (Transform child in source.transform.children.ToArray ())
				Clone (child.gameObject, clone.transform);
			return clone;
		}

		/// <summary>The object leaves the scene at the end of the frame.</summary>
		public static void Destroy (Object obj) => Engine.destroying.Add (obj);

		/// <summary>Components of type T on active objects (for the host).</summary>
		public static T[] FindObjectsOfType<T> () => Engine.objects.Where (go => go.activeInHierarchy).SelectMany (go => go.components.OfType<T> ()).ToArray ();
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component> ();
		internal bool active = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject (string name)
		{
			this.name = name;
			components.Add (new Transform { gameObject = this });
			Engine.objects.Add (this);
		}

		public Transform transform => (Transform)components[0];
		public bool activeSelf => active;
		internal bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive (bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy && Engine.playing)
				Engine.WakeTree (this);
			if (was && !activeInHierarchy)
				Engine.StopCoroutines (c => c.owner.transform.IsUnder (transform));
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add (c);
			if (Engine.playing && activeInHierarchy)
				Engine.Wake (c);
			return c;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		/// <summary>
		/// Unlike Unity, which by default returns only components on active objects, this search
		/// ignores active flags and can return a component from an inactive child.
		/// </summary>
		public T GetComponentInChildren<T> ()
		{
			T found = GetComponent<T> ();
			foreach (Transform child in transform.children)
				if (found == null)
					found = child.gameObject.GetComponentInChildren<T> ();
			return found;
		}

		public bool CompareTag (string tag) => this.tag == tag;

		public void SendMessage (string methodName, object value) => Engine.Broadcast (this, methodName, value);

		public static GameObject Find (string name) => Engine.objects.FirstOrDefault (go => go.name == name && go.activeInHierarchy);

		public static GameObject[] FindGameObjectsWithTag (string tag) => Engine.objects.Where (go => go.tag == tag && go.activeInHierarchy).ToArray ();
	}

	public class Component : Object {
		internal bool awoken, started;

		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T> () => gameObject.GetComponent<T> ();
		public bool CompareTag (string tag) => gameObject.CompareTag (tag);
	}

	public class Behaviour : Component {
		/// <summary>
		/// A plain field, so setting it runs no OnEnable or OnDisable here, unlike Unity's enabled
		/// property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public static void print (object message) => Console.WriteLine (message);

		public Coroutine StartCoroutine (IEnumerator routine) => Engine.Run (this, routine, null);

		/// <summary>Starts the method of that name, so that StopCoroutine can stop it by name.</summary>
		public Coroutine StartCoroutine (string methodName, object value = null) => Engine.Run (this, (IEnumerator)Engine.Invoke (this, methodName, value), methodName);

		public void StopCoroutine (string methodName) => Engine.StopCoroutines (c => c.owner == this && c.name == methodName);
	}

	/// <summary>Position and rotation local to the parent; a child follows its parent (no scale).</summary>
	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		internal Transform parent;
		internal readonly List<Transform> children = new List<Transform> ();

		/// <summary>Keeps the world position and rotation.</summary>
		public void SetParent (Transform newParent)
		{
			Vector3 p = position;
			Quaternion r = rotation;
			parent?.children.Remove (this);
			parent = newParent;
			parent?.children.Add (this);
			position = p;
			rotation = r;
		}

		internal bool IsUnder (Transform t) => this == t || parent != null && parent.IsUnder (t);

		public Vector3 position {
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : Quaternion.Inverse (parent.rotation) * (value - parent.position);
		}

		public Quaternion rotation {
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse (parent.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler (value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler (value); }
		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation (value); }
		public Vector3 up => rotation * Vector3.up;

		/// <summary>Turns about the local axes.</summary>
		public void Rotate (float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler (xAngle, yAngle, zAngle);
		public void Rotate (Vector3 eulers) => Rotate (eulers.x, eulers.y, eulers.z);
		public void LookAt (Transform target) => forward = target.position - position;
		public Vector3 TransformDirection (Vector3 direction) => rotation * direction;
	}

	public class YieldInstruction {
	}

	public sealed class Coroutine : YieldInstruction {
		internal Component owner;
		internal IEnumerator routine;
		internal string name;
		internal object wait;
		internal int frame;
		internal double until;
		internal bool done;
	}

	/// <summary>Resumes once this much game time has passed.</summary>
	public class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction {
	}

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {
	}

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute {
	}

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute {
		/// <summary>
		/// Both bounds are dropped; Unity's attribute keeps them in its min and max fields.
		/// </summary>
		public RangeAttribute (float min, float max) { }
	}
}
