using UnityEngine;

/// <summary>
/// Empty behaviour; both callbacks do nothing.
/// </summary>
public class AnimationTester : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
