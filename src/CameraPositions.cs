using UnityEngine;

/// <summary>
/// Moves its camera between two viewpoints: the grind one while the rider grinds, the home one
/// otherwise.
/// </summary>
public class CameraPositions : MonoBehaviour {

	public Vector3 homePosition;
	public Vector3 grindPosition;

	public void SetGrindPosition () {
		transform.localPosition = grindPosition;
	}

	public void SetHomePosition () {
		transform.localPosition = homePosition;
	}
}
