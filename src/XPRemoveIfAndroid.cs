using UnityEngine;

public class XPRemoveIfAndroid : MonoBehaviour{
	
	// Use this for initialization
	void Start () {
	
		// Removes the object only on Android.
		if (Application.platform == RuntimePlatform.Android){
		
			Destroy (gameObject);
		}
	}
}
