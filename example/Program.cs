using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Does the engine's part: builds the level, then plays it from an input script (a file or standard
/// input), a line at a time:
///   N token...                 applies the tokens, then runs N frames paced in real time and prints
///                              what a player would see. Axis=value sets an axis, Name presses a
///                              button and -Name releases it, tilt=x sets Input.acceleration.x.
///   send OBJECT METHOD [VALUE] sends a message, as a UI button's click would.
/// Blank lines and lines starting with # do nothing.
/// Usage: dotnet run --project example -- [biker] [FILE]
/// </summary>
public static class Program {

	public static void Main (string[] args)
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		string file = args.FirstOrDefault (a => a != "biker");
		TextReader input = file == null ? Console.In : new StreamReader (file);
		Engine.Clear ();
		Skater skater = Level.Build (args.Contains ("biker"));
		Image fade = GameObject.Find ("Fade").GetComponent<Image> ();
		Transform camera = GameObject.Find ("Camera").transform;
		Stopwatch clock = Stopwatch.StartNew ();
		for (string line; (line = input.ReadLine ()) != null;) {
			string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith ("#"))
				continue;
			if (words[0] == "send") {
				GameObject.Find (words[1]).SendMessage (words[2], words.Length > 3 ? words[3] : null);
				continue;
			}
			foreach (string token in words.Skip (1)) {
				string[] pair = token.Split ('=');
				if (pair[0] == "tilt")
					Input.acceleration = new Vector3 (float.Parse (pair[1]), 0, 0);
				else if (pair.Length == 2)
					CrossPlatformInputManager.SetAxis (pair[0], float.Parse (pair[1]));
				else if (token.StartsWith ("-"))
					CrossPlatformInputManager.SetButtonUp (token.Substring (1));
				else
					CrossPlatformInputManager.SetButtonDown (token);
			}
			for (int frames = int.Parse (words[0]); frames > 0; frames--) {
				Engine.Step ();
				TimeSpan ahead = TimeSpan.FromSeconds (Time.time) - clock.Elapsed;
				if (ahead > TimeSpan.Zero)
					Thread.Sleep (ahead);
			}
			string seen = $"t={Time.time:F2} pos={skater.transform.position} speed={skater.playerSpeed:F2} grounded={skater.GetComponent<CharacterController> ().isGrounded} fallen={skater.hasFallen} camera={camera.position} money={ConfigurationDirector.Player.Money} scene={SceneManager.GetActiveScene ().buildIndex}";
			if (fade.enabled)
				seen += $" fade={fade.color.a:F2}";
			if (GameObject.Find ("BalanceSlider"))
				seen += $" slider={skater.GetComponent<UIHelper> ().slider.value:F2}";
			foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text> ())
				if (!string.IsNullOrEmpty (text.text))
					seen += $" {text.name}=\"{text.text}\"";
			Console.WriteLine (seen);
		}
	}
}
