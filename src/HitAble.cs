/*
 * Base for hittable props: it holds a name, points and a hit flag, and WaitAndDeactivate sets the
 * flag and disables the object five seconds later.
 */
using UnityEngine;
using System.Collections;

public class HitAble : MonoBehaviour {
	
	public string nameOfProp;
	public int points;
	
	public bool beenHit = false;
	
    public IEnumerator WaitAndDeactivate()
    {
        beenHit = true;
        yield return new WaitForSeconds(5);
        gameObject.SetActive (false);
    }
 
    public void PlaySound(){
    	DarkTonic.MasterAudio.MasterAudio.PlaySound("Hitable");
			
	}
}
