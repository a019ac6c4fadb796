/*
 * Reverses the facing of any collider entering this trigger, after printing its name.
 */
using UnityEngine;

public class BarrierTrigger : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	
	void OnTriggerEnter (Collider col) {
		print (col.name);
		col.transform.forward = -col.transform.forward;
	}
}
