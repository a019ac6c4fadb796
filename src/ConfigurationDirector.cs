using UnityEngine;

/// <summary>
/// The player's stored settings, kept in PlayerPrefs.
/// </summary>
public static class ConfigurationDirector {

	public static PlayerSettings Player = new PlayerSettings ();

	public class PlayerSettings {

		// The stored total of money earned over all runs.
		public int Money {
			get { return PlayerPrefs.GetInt ("Money"); }
			set { PlayerPrefs.SetInt ("Money", value); }
		}
	}
}
