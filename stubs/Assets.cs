// Stand-ins for the three Unity asset packages that src/ uses (not their code), written from src/'s
// calls: Standard Assets' CrossPlatformInput, DOTween's Rigidbody.DOMove and Master Audio's PlaySound.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput {

	/// <summary>
	/// Axes and buttons fed by the touch controls (or a host). A press reads down during the next frame
	/// only, a release up during the next frame only; an unknown axis reads 0, an unknown button false.
	/// </summary>
	public static class CrossPlatformInputManager {
		class Button {
			public bool held;
			public int pressed = -2, released = -2;
		}

		static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();
		static readonly Dictionary<string, Button> buttons = new Dictionary<string, Button> ();

		internal static void Clear ()
		{
			axes.Clear ();
			buttons.Clear ();
		}

		static Button Get (string name)
		{
			if (!buttons.TryGetValue (name, out Button b))
				buttons[name] = b = new Button ();
			return b;
		}

		public static float GetAxis (string name) => axes.TryGetValue (name, out float value) ? value : 0;
		public static void SetAxis (string name, float value) => axes[name] = value;
		public static bool GetButton (string name) => Get (name).held;
		public static bool GetButtonDown (string name) => Get (name).pressed + 1 == Engine.frame;
		public static bool GetButtonUp (string name) => Get (name).released + 1 == Engine.frame;

		public static void SetButtonDown (string name)
		{
			Get (name).held = true;
			Get (name).pressed = Engine.frame;
		}

		/// <summary>Releasing a button that is not held does nothing.</summary>
		public static void SetButtonUp (string name)
		{
			if (!Get (name).held)
				return;
			Get (name).held = false;
			Get (name).released = Engine.frame;
		}
	}

	/// <summary>A touch button: presses and releases the button named Name.</summary>
	public class ButtonHandler : MonoBehaviour {
		public string Name;

		public void SetDownState () => CrossPlatformInputManager.SetButtonDown (Name);
		public void SetUpState () => CrossPlatformInputManager.SetButtonUp (Name);
	}
}

namespace DG.Tweening {

	public static class RigidbodyTweens {
		/// <summary>Moves the body to endValue over duration, frame by frame.</summary>
		public static void DOMove (this Rigidbody target, Vector3 endValue, float duration, bool snapping)
		{
			Engine.Run (target, Move (target, endValue, duration), null);
		}

		static IEnumerator Move (Rigidbody target, Vector3 endValue, float duration)
		{
			Vector3 start = target.position;
			for (float t = 0; t < duration;) {
				yield return null;
				t += Time.deltaTime;
				target.position = Vector3.Lerp (start, endValue, t / duration);
			}
		}
	}
}

namespace DarkTonic.MasterAudio {

	/// <summary>No audio device: the names of the sounds asked for are kept, in order.</summary>
	public static class MasterAudio {
		public static readonly List<string> SoundsPlayed = new List<string> ();

		public static void PlaySound (string sType) => SoundsPlayed.Add (sType);
	}
}
