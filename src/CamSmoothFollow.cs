/*
 * Chase camera that trails the target at a fixed distance, easing its yaw and height toward the
 * target's values each LateUpdate and then looking at the target. It stops updating while the
 * skater has fallen. While on a half pipe with negative speed, it slerps the target's local
 * rotation toward 180 degrees of yaw; off the half pipe it resets that rotation to zero.
 */
using UnityEngine;

public class CamSmoothFollow : MonoBehaviour 
{
  [SerializeField]
  private Transform target;
  [SerializeField]
  private float distance = 10.0f;
  [SerializeField]
  private float height = 1.80f;
  [SerializeField]
  private float rotationDamping;
  [SerializeField]
  private float heightDamping;
  [SerializeField]
  private float heightOnHalfPipe = 7.0f; 
  
  public Skater skater;

  void Awake()
  {
  	
  }
  void LateUpdate () {	
	  
	  
    if(!target || skater.hasFallen )
      return;

    float wantedRotationAngle = target.eulerAngles.y;
    float wantedHeight = target.position.y + height;

	
  if (skater.halfPipeUp){
	  if (skater.playerSpeed < 0){	  
		target.localEulerAngles = Vector3.Slerp(target.localEulerAngles, new Vector3(0,180,0), Time.deltaTime * 2);
	}
  } else {
  	target.localEulerAngles = new Vector3(0,0,0);
  }
	  
    float currentRotationAngle = transform.eulerAngles.y;
    float currentHeight =  transform.position.y;

    // Damping times deltaTime is the lerp fraction: with rotationDamping 3 at 60 fps, each frame
    // closes 5% of the remaining gap.
    currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
    currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping  * Time.deltaTime);

    Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);    

    transform.position = target.position;    
    // Places the camera distance units behind the target along the eased yaw; the next line
    // replaces only the height with the eased value.
    transform.position -= currentRotation * Vector3.forward * distance;
    transform.position = new Vector3(
              transform.position.x, 
              currentHeight, 
              transform.position.z);

    transform.LookAt(target);
  }
}
