using UnityEngine;
using System.Collections;

public class Collectable : HitAble {

	public string hitSoundToPlay;
	private Skater skater;
	public GameObject effect;
	// Use this for initialization
	
	void Start(){
		skater = GameObject.Find ("SkaterController").GetComponent<Skater>();	
	}
	
	public void PlaySound(){
		DarkTonic.MasterAudio.MasterAudio.PlaySound(hitSoundToPlay);	
	}
    /// <summary>
    /// Hides the base method; shows the effect, then deactivates the object after five seconds.
    /// </summary>
    public IEnumerator WaitAndDeactivate()
    {
		effect.SetActive (true);
        beenHit = true;
        yield return new WaitForSeconds(5);
        gameObject.SetActive (false);
    }
}
