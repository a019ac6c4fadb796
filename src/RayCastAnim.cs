using UnityEngine;

public class RayCastAnim : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		RaycastHit hit;
		Ray ray = new Ray(transform.position,-Vector3.up);

		// The drawn ray points along local left, not along the downward ray that is cast.
		Vector3 fwd = transform.TransformDirection(Vector3.left)*10;
		Debug.DrawRay(transform.position,fwd,Color.green);

		if (Physics.Raycast (ray, out hit)) 
		{
		}
	}
	
}
