/*
 * Detects grinding each frame with a half-unit ray cast down from this object, and only when the
 * skater's speed is at least 2. While the ray hits a "Slider" collider, it plays the grind
 * animation, effect, camera position and sound, sets the trick text and adds 3 score per frame.
 * wasGrinding makes entry and exit each call BalanceMode once.
 */
using UnityEngine;

public class RayCastPeg : MonoBehaviour {
	private Skater skater;
	public CameraPositions camPos;
	private bool wasGrinding = false;
	public GameObject grindEffect;
	// Use this for initialization
	void Start () {
		skater = GameObject.Find ("SkaterController").GetComponent<Skater>();	
	}
	
	void Update () {
		
		RaycastHit hit;	
		Debug.DrawRay (transform.position, (-transform.up)/2.0f, Color.green);
		
		if (skater.playerSpeed < 2){
			return;
		}
		
		if (Physics.Raycast (transform.position, -transform.up, out hit,0.5f)) 
		{
			
			if (hit.collider.CompareTag("Slider")){
				if (!wasGrinding){
					skater.BalanceMode();
				}
				skater.skaterAnimation.SetAnimByString ("Grind",true);
				grindEffect.SetActive (true);
				wasGrinding = true;
				camPos.SetGrindPosition();
				skater.tricksString = "Royal!";
				skater.score += 3;
				DarkTonic.MasterAudio.MasterAudio.PlaySound("Grind");

			} else {
				
				// Exit runs only when the ray hits something that is not a "Slider".
				if (wasGrinding){
					skater.BalanceMode();
					skater.skaterAnimation.SetAnimByString ("Grind",false);
					grindEffect.SetActive (false);
					wasGrinding = false;
					camPos.SetHomePosition();
				}
			}
		}
	}
}
