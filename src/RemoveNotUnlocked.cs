/*
 * Destroys the object unless the version is bought or the "Unlock" pref equals 1.
 */
using UnityEngine;

public class RemoveNotUnlocked : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		if (!XPSettings.isBoughtVersion && PlayerPrefs.GetInt("Unlock") != 1){
			Destroy (this.gameObject);	
		}
	}
}
