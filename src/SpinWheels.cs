using UnityEngine;

public class SpinWheels : MonoBehaviour {
	public SpinDirection spinDirection;
	public SpinAxis spinAxis;
	
	private Transform myTransform;
	public Skater carScript;
	public float offestTireAngle = 180.0f;
	
	/// <summary>
	/// Default -1; only SpinDirection.forwards sets it to 1.
	/// </summary>
	private float spinDir = -1.0F;
	
	// Use this for initialization
	void Start () {
		myTransform = transform;
		
		if(spinDirection == SpinDirection.forwards)
			spinDir = 1.0F;
	}
	
	// Update is called once per frame
	void Update () {
		
		// Spin rate grows with player speed, 40 degrees per second per unit, about the chosen axis;
		// negative speed or a backwards wheel spins backwards.
		Vector3 axis = spinAxis == SpinAxis.x ? Vector3.right : spinAxis == SpinAxis.y ? Vector3.up : Vector3.forward;
		myTransform.Rotate(axis * Time.deltaTime * 40.0f * carScript.playerSpeed * spinDir);
		
		
		
	}
}
