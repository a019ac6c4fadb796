// Stand-in for the rest of Unity that src/ calls (not Unity's code): Animator keeps its parameters,
// audio plays on no device, the UI components hold their values with no renderer, Input and
// Application are set by the host as a device would be, PlayerPrefs lives in memory and
// SceneManager records the scene asked for (there are no scene files).
using System.Collections.Generic;

namespace UnityEngine {

	/// <summary>Keeps the parameters it is given; a set trigger reads true.</summary>
	public class Animator : Behaviour {
		readonly Dictionary<string, object> parameters = new Dictionary<string, object> ();
		readonly Dictionary<int, float> layerWeights = new Dictionary<int, float> ();

		public void SetFloat (string name, float value) => parameters[name] = value;
		public void SetBool (string name, bool value) => parameters[name] = value;
		public void SetTrigger (string name) => parameters[name] = true;
		public void SetLayerWeight (int layerIndex, float weight) => layerWeights[layerIndex] = weight;
		public float GetFloat (string name) => parameters.TryGetValue (name, out object v) ? (float)v : 0;
		public bool GetBool (string name) => parameters.TryGetValue (name, out object v) && (bool)v;
		public float GetLayerWeight (int layerIndex) => layerWeights.TryGetValue (layerIndex, out float w) ? w : 0;
	}

	public class AudioClip : Object {
	}

	/// <summary>No audio device: playing only sets isPlaying.</summary>
	public class AudioSource : Behaviour {
		public bool playOnAwake = true;
		public bool loop;
		public AudioClip clip;
		public float volume = 1;

		public bool isPlaying { get; private set; }

		public void Play () => isPlaying = true;
		public void Stop () => isPlaying = false;
		public void PlayOneShot (AudioClip clip) { }
	}

	public class ParticleEmitter : Component {
	}

	public static class Input {
		public static Vector3 acceleration;
	}

	public enum RuntimePlatform {
		LinuxPlayer,
		Android
	}

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
	}

	public static class PlayerPrefs {
		internal static readonly Dictionary<string, int> ints = new Dictionary<string, int> ();

		public static int GetInt (string key) => ints.TryGetValue (key, out int value) ? value : 0;
		public static void SetInt (string key, int value) => ints[key] = value;
	}

	/// <summary>No renderer: nothing is drawn.</summary>
	public static class Debug {
		public static void DrawRay (Vector3 start, Vector3 dir, Color color) { }
	}

	/// <summary>No renderer: nothing is drawn.</summary>
	public static class Gizmos {
		public static Color color;

		public static void DrawWireSphere (Vector3 center, float radius) { }
	}
}

namespace UnityEngine.SceneManagement {

	public struct Scene {
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager {
		internal static int index;

		public static void LoadScene (int sceneBuildIndex) => index = sceneBuildIndex;
		public static Scene GetActiveScene () => new Scene { buildIndex = index };
	}
}

namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text = "";
	}

	public class Image : Behaviour {
		public Color color = Color.white;
	}

	public class Button : Behaviour {
	}

	public class Slider : Behaviour {
		public float value;
	}
}
