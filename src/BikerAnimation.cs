/*
 * Passes skater state to an Animator through named parameters and triggers; animator, input and
 * isDoingATrick come from SkaterAnimation. Start caches the SkaterInput, and every frame forces
 * layer 1 to full weight. DoFall holds the trick flag for three seconds while the fall trigger
 * plays, and IsDoingATrick reports that flag.
 */
using UnityEngine;
using System.Collections;

public class BikerAnimation : SkaterAnimation
{

  // Use this for initialization
  void Start ()
  {
  	input = gameObject.GetComponent<SkaterInput>();
  }

  void Update ()
  {           
    animator.SetLayerWeight(1,1);       
  }
    
  public void SetHorizontalAnimation(float horizontal)
  {
    animator.SetFloat("Horizontal", horizontal);
  }

  public void SetVerticalAnimation(float vertical)
  {
    animator.SetFloat("Vertical", vertical);
  }

  public void SetDuckAnimation(float angle)
  {
    animator.SetFloat("DuckAngle", angle);
  }



  public void SetOllieDown()
  {
   animator.SetTrigger("OllieDown");
  }

  public void SetSpeed(float speed)
  {
    // Speed is scaled to 30% first, so a speed of 10 sets the parameter to 3.
    speed *= 0.3f;
    animator.SetFloat("Speed", speed);
  }

  public void SetOllieDown(bool isDown)
  {
    animator.SetBool("OllieDown", isDown);
  }

  public void SetAnimByString(string name, bool flag)
  {
    // A name such as "Grind" becomes the trigger "GrindOn" when flag is true and "GrindOff" when
    // it is false.
    string newName = name + "On";
    if(!flag)
      newName = name + "Off";

    animator.SetTrigger(newName);

  }
  
  public void SetFall()
  {
    animator.SetTrigger("Fall");
  }
  
  public void SetFallReset()
  {
    animator.SetTrigger("FallReset");
  }
  
  IEnumerator DoFall()
  {
    isDoingATrick = true;
    animator.SetTrigger("Fall");
    yield return new WaitForSeconds(3.0f);
    isDoingATrick = false;    
  }
  
  public bool IsDoingATrick(){
	return isDoingATrick;  
  }
  
}
