/*
 * Mirrors the rider's trick text and score into UI texts every frame, toggles the balance slider,
 * and shows timed secondary messages. Awake fetches the Skater on the same object and the slider
 * that Skater reads to decide balance crashes.
 */
using System.Collections;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;

public class UIHelper : MonoBehaviour
{
    public Text info;

    public Text infoToo;

    public Text score;

    public Button resetPlayerButton;

    private Skater skater;

    public bool showingInfoToo;

    public GameObject balanceSlider;

    public Slider slider;

    private void Awake()
    {
        skater = GetComponent<Skater>();
        // The slider is searched for under balanceSlider, which must be assigned in the Inspector.
        slider = balanceSlider.GetComponentInChildren<Slider>();
    }

    private void Update()
    {
        info.text = skater.tricksString;
        score.text = "Score : " + skater.score;
    }

    /// <summary>
    /// Flips the slider's active state. It matches Skater.trickBalanceMode only because Skater
    /// calls it from BalanceMode.
    /// </summary>
    public void BalanceSliderMode()
    {
        if (balanceSlider.activeSelf)
        {
            balanceSlider.SetActive(false);
        }
        else
        {
            balanceSlider.SetActive(true);
        }
    }

    /// <summary>
    /// Callers check showingInfoToo before starting this; it is true while the message shows, so
    /// overlapping messages do not cut each other short.
    /// </summary>
    public IEnumerator ShowInfoToo(string theText)
    {
        showingInfoToo = true;
        MasterAudio.PlaySound("Points");
        infoToo.text = theText;
        // The message stays for 2 seconds, then the text and the busy flag are cleared together.
        yield return new WaitForSeconds(2f);
        infoToo.text = string.Empty;
        showingInfoToo = false;
    }
}
