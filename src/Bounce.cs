/*
 * Hides HitAble.PlaySound to play the configured MasterAudio sound name instead.
 */
using UnityEngine;

public class Bounce : HitAble{
	
	public string hitSoundToPlay; 

	public void PlaySound(){
		DarkTonic.MasterAudio.MasterAudio.PlaySound(hitSoundToPlay);	
	}
}
