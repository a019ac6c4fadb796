// The frame loop that Unity runs and a host here calls (not a Unity API, not Unity's code): Step runs
// one frame of Time.deltaTime, Clear empties the scene and resets time, input and PlayerPrefs.
// Messages (Awake, Update, OnTriggerEnter...) are found by their exact names on the class or its base
// classes, private or public; one that returns IEnumerator runs as a coroutine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Object> destroying = new List<Object> ();
		static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		internal static bool playing;
		internal static int frame;
		internal static double time;

		public static void Clear ()
		{
			objects.Clear ();
			destroying.Clear ();
			coroutines.Clear ();
			Physics.contacts.Clear ();
			playing = false;
			frame = 0;
			time = 0;
			Input.acceleration = Vector3.zero;
			Application.platform = RuntimePlatform.LinuxPlayer;
			PlayerPrefs.ints.Clear ();
			SceneManagement.SceneManager.index = 0;
			UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.Clear ();
			DarkTonic.MasterAudio.MasterAudio.SoundsPlayed.Clear ();
		}

		/// <summary>
		/// One frame: the first wakes the scene; then Start, physics contacts, Update, coroutines,
		/// LateUpdate, end-of-frame coroutines, and the destroyed objects leave.
		/// </summary>
		public static void Step ()
		{
			frame++;
			if (!playing) {
				playing = true;
				foreach (GameObject go in objects.ToArray ())
					if (go.transform.parent == null)
						WakeTree (go);
			}
			Each ("Start", true);
			Physics.Simulate ();
			Each ("Update", false);
			Resume (false);
			Each ("LateUpdate", false);
			Resume (true);
			foreach (Object o in destroying.ToArray ()) {
				if (o is GameObject go)
					Remove (go);
				else if (o is Component c && c.gameObject.components.Remove (c))
					c.destroyed = true;
			}
			destroying.Clear ();
			time += Time.deltaTime;
		}

		/// <summary>Start goes once to each awake behaviour; Update and LateUpdate to the started ones.</summary>
		static void Each (string message, bool start)
		{
			foreach (GameObject go in objects.ToArray ())
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour> ().ToArray ())
					if (go.activeInHierarchy && b.enabled && b.awoken && b.started != start) {
						b.started = true;
						Send (b, message, null);
					}
		}

		static void Remove (GameObject go)
		{
			go.transform.parent?.children.Remove (go.transform);
			foreach (Transform child in go.transform.children.ToArray ())
				Remove (child.gameObject);
			StopCoroutines (c => c.owner.gameObject == go);
			go.destroyed = true;
			foreach (Component c in go.components)
				c.destroyed = true;
			objects.Remove (go);
		}

		internal static void Wake (Component c)
		{
			if (!(c is MonoBehaviour b))
				return;
			if (!b.awoken) {
				b.awoken = true;
				Send (b, "Awake", null);
			}
			if (b.enabled)
				Send (b, "OnEnable", null);
		}

		internal static void WakeTree (GameObject go)
		{
			if (!go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray ())
				Wake (c);
			foreach (Transform child in go.transform.children.ToArray ())
				WakeTree (child.gameObject);
		}

		/// <summary>Calls the method of that name, value converted to its parameter's type.</summary>
		internal static object Invoke (Component target, string name, object value)
		{
			Type type = target.GetType ();
			if (!methods.TryGetValue ((type, name), out MethodInfo m)) {
				for (Type t = type; m == null && t != null; t = t.BaseType)
					m = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault (x => x.Name == name);
				methods[(type, name)] = m;
			}
			if (m == null)
				return null;
			ParameterInfo[] parameters = m.GetParameters ();
			object[] args = null;
			if (parameters.Length > 0) {
				Type wanted = parameters[0].ParameterType;
				args = new[] { value is IConvertible && !wanted.IsInstanceOfType (value) ? Convert.ChangeType (value, wanted, CultureInfo.InvariantCulture) : value };
			}
			return m.Invoke (target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal static void Send (MonoBehaviour target, string name, object value)
		{
			if (Invoke (target, name, value) is IEnumerator routine)
				Run (target, routine, name);
		}

		internal static void Broadcast (GameObject go, string name, object value)
		{
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour> ().ToArray ())
				Send (b, name, value);
		}

		/// <summary>Runs the routine to its first yield at once; the frames resume it after.</summary>
		internal static Coroutine Run (Component owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, name = name };
			coroutines.Add (c);
			Advance (c);
			return c;
		}

		static void Advance (Coroutine c)
		{
			if (!c.routine.MoveNext ()) {
				c.done = true;
				return;
			}
			c.wait = c.routine.Current;
			c.frame = frame;
			if (c.wait is WaitForSeconds w)
				c.until = time + w.seconds;
		}

		/// <summary>yield null waits for a later frame, WaitForSeconds for game time, WaitForEndOfFrame for the frame's end.</summary>
		static void Resume (bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray ())
				if (!c.done && (c.wait is WaitForEndOfFrame ? endOfFrame : !endOfFrame && (c.wait is WaitForSeconds ? time >= c.until - 1e-6 : c.frame < frame)))
					Advance (c);
			coroutines.RemoveAll (c => c.done);
		}

		internal static void StopCoroutines (Predicate<Coroutine> match)
		{
			foreach (Coroutine c in coroutines)
				if (match (c))
					c.done = true;
		}
	}

	public static class Time {
		public static float deltaTime => 1 / 60f;
		public static float fixedDeltaTime => 0.02f;
		public static float time => (float)Engine.time;
	}
}
