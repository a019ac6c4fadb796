/*
 * Makes a slider wander: a coroutine started on enable picks a target of +0.5 or -0.5 every two
 * seconds, and Update eases the slider toward that target.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SkiUIControllerHorizontal : MonoBehaviour {
	
	public Slider slider;
	public Image helpImage;
	public float bounceAmount = 1.0f;
	
	private Skater skater;
	private float newSliderValue = 0.5f;
	
	void Awake () {
		skater = GameObject.Find ("SkaterController").GetComponent<Skater>();	
	}
	
	IEnumerator SetSliderValue()
	{
		while(true)
		{
			if (Random.value > 0.5f) {
				newSliderValue = 0.5f;
			} else {
				newSliderValue = -0.5f;	
			}
			yield return new WaitForSeconds(2.0f);
		}
	}

	
	// Update is called once per frame
	void Update () {
	 
		slider.value = Mathf.Lerp(slider.value, newSliderValue, Time.deltaTime * bounceAmount);
		
		float hori = Input.acceleration.x;
		
		// Device tilt shifts the target by 3 per second per unit of x acceleration, so a tilt of
		// 0.2 moves it by 0.6 per second.
		newSliderValue += hori*3.0f*Time.deltaTime;
		
	}
	
	void OnEnable(){
		slider.value = 0;
		StartCoroutine(SetSliderValue());
	}
}
