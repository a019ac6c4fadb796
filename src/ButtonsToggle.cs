/*
 * Shows a UI button only in its own state: ground buttons while the skater's controller is
 * grounded, and air buttons (airButton true) while airborne. Every frame, a button in the wrong
 * state has its ButtonHandler reset to the up state, and both its Button and its Image are
 * disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class ButtonsToggle : MonoBehaviour {
	
	private Skater skater;
	public bool airButton = false;
	// Use this for initialization
	void Start () {
		// The skater is looked up by the object name "SkaterController".
		skater = GameObject.Find ("SkaterController").GetComponent<Skater>();	
		bh = GetComponent<ButtonHandler>();	
		button = GetComponent<Button>();	
		buttonImage = GetComponent<Image>();	
	}
	ButtonHandler bh;
	Button button;
	Image buttonImage;
	// Update is called once per frame
	void Update () {
		
		if (skater.skaterController.isGrounded){
			if (airButton){
				bh.SetUpState();
				button.enabled = false;
				buttonImage.enabled = false;
			}else {
				button.enabled = true;	
				buttonImage.enabled = true;
			}
		} else {
			if (!airButton){
				bh.SetUpState();
				button.enabled = false;
				buttonImage.enabled = false;
			} else {
				buttonImage.enabled = true;
				button.enabled = true;	
			}
		}
	}
}
