using UnityEngine;

public class Slides : MonoBehaviour {
	private Rigidbody rigid;
	private bool doingTrick = false;
	// Use this for initialization
	void Awake () {
		rigid = GetComponent<Rigidbody>();
	}
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Logs each contact every physics step.
	/// </summary>
	void OnCollisionStay (Collision collision) {
		print (collision.gameObject.name);
	}
	
	/// <summary>
	/// Objects tagged "SpeedUp" give a forward push of 200 on contact.
	/// </summary>
	void OnCollisionEnter (Collision collision) {
		if(collision.gameObject.CompareTag("SpeedUp")){
			rigid.AddForce(transform.forward*200.0f);
		}
	}
}
