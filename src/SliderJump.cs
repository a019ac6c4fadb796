/*
 * Carries a rigidbody along a rail when it enters this trigger from an allowed angle, and adds
 * score while anything stays inside. The angle to the entering object is measured from this
 * forward and tested against ignoreAngleMin, as greater-than or less-than depending on biggerThan.
 * DoSlide makes the body kinematic, tweens it with DOTween over 1.3 s to the midpoint or to
 * toPoint at random, then releases it with a forward push.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class SliderJump : MonoBehaviour {

	private static bool canSlide;
	/// <summary>
	/// Static, so a slide in progress, including its five-second tail, blocks entry on every
	/// SliderJump.
	/// </summary>
	private static bool sliding = false;
	private ParticleEmitter particles;
	private Rigidbody body;
	public float upForce = 3000.0f;
	
	public Transform toPoint;
	public float ignoreAngleMin;
	public bool biggerThan;
	private Skater skater;
	// Use this for initialization
	void Start () {
		 skater = GameObject.Find ("SkaterController").GetComponent<Skater>();	
	}
	
	void OnTriggerStay(Collider other){
		if (!skater.tricksString.Contains("Grind")){
			skater.tricksString+=" * Grind * ";
		}
		// Adds 3 points per physics step while the trigger stays occupied.
		skater.score+=3;
	}

    void OnTriggerEnter(Collider other)
    {
        Vector3 toOther = other.transform.position - transform.position;
        float angle = Vector3.Angle(toOther,transform.forward);
		if (!sliding){
		  body = other.attachedRigidbody;
		  if (biggerThan){	
			if (angle>ignoreAngleMin){
         		StartCoroutine ("DoSlide");
			}	
		  } else {
			if (angle<ignoreAngleMin){
         		StartCoroutine ("DoSlide");
			}	
		  }				
        }
    }


    
    IEnumerator DoSlide()
    {
        sliding = true;
		body.isKinematic = true;
		Vector3 midPoint = (transform.position + toPoint.position)/2.0f;
		if (Random.value>0.5f){
			body.DOMove(midPoint, 1.3f, false);	
		} else {
			body.DOMove(toPoint.position, 1.3f, false);
		}
        yield return new WaitForSeconds(1.35f);
		body.isKinematic = false;
		body.AddRelativeForce(Vector3.forward*50);
        yield return new WaitForSeconds(5.0f);
		sliding = false;
    }
}
