/*
 * Fades a full-screen UI Image named "Fade": in when the scene starts, out before loading a scene,
 * or to black and back. Each step lerps the colour toward clear or black by fadeSpeed times
 * deltaTime, so alpha only approaches its target; for this reason every loop stops at a threshold
 * rather than at exactly 0 or 1. Update runs the fade-in until sceneStarting clears, and EndScene
 * clears it first so the two fades don't pull against each other.
 */
using UnityEngine;
using System.Collections;

public class FadeInOut : MonoBehaviour {

    public UnityEngine.UI.Image FadeImg;
    public float fadeSpeed = 1.5f;       
    public bool sceneStarting = true;      

    void Awake ()
    {
		FadeImg = GameObject.Find ("Fade").GetComponent<UnityEngine.UI.Image>();
	}

    void Update ()
    {
        if (sceneStarting)
            StartScene();
    }

    void FadeToClear ()
    {
        // Lerp the colour of the texture between itself and transparent.
        FadeImg.color = Color.Lerp(FadeImg.color, Color.clear, fadeSpeed * Time.deltaTime);
    }


    void FadeToBlack ()
    {
        // Lerp the colour of the texture between itself and black.
        FadeImg.color = Color.Lerp(FadeImg.color, Color.black, fadeSpeed * Time.deltaTime);
    }
    
    public IEnumerator FadeToBlackThenBack()
    {
    	FadeImg.enabled = true;
        // Darkens until alpha passes 0.99, pauses for 0.1 seconds, then clears until alpha drops
        // below 0.01.
        while (FadeImg.color.a <=0.99f)
        {
            FadeToBlack();
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.1f);

        while (FadeImg.color.a >=0.01f){
        
		  	FadeToClear();
		   	yield return new WaitForEndOfFrame();
		}
	   	FadeImg.enabled = false;

	}

    void StartScene()
    {
        FadeToClear();
        // Once alpha reaches 0.05 or less, the image is snapped to clear and disabled, and the
        // fade-in ends.
        if (FadeImg.color.a <= 0.05f)
        {
            FadeImg.color = Color.clear;
            FadeImg.enabled = false;
            sceneStarting = false;
        }
    }   

    public IEnumerator EndSceneRoutine(int SceneNumber)
    {
    	FadeImg.enabled = true;
        while (true)
        {
            FadeToBlack();
            // The scene loads once alpha reaches 0.95, and the loop then exits.
            if (FadeImg.color.a >= 0.95f)
            {
				UnityEngine.SceneManagement.SceneManager.LoadScene(SceneNumber);
				break;
            }
            yield return null;
        }
    }

	public void EndScene(int SceneNumber){
		sceneStarting = false;
		StartCoroutine ("EndSceneRoutine",SceneNumber);
	}
}
