/*
 * Destroys the object in the bought version; otherwise, destroys it only when removeIfNotBought is
 * set.
 */
using UnityEngine;

public class RemoveIfBought : MonoBehaviour {
	
	public bool removeIfNotBought;
	
	void Awake(){
		if (XPSettings.isBoughtVersion){
			Destroy (this.gameObject);	
		}
		if (removeIfNotBought && !XPSettings.isBoughtVersion){
			Destroy (this.gameObject);	
		}
	}
}
