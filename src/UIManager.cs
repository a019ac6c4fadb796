/*
 * Holds the game's UI panels and exposes the latest instance through Instance, set in Awake; its
 * methods toggle the HUD, pause, help and info panels. ShowGameOver runs a timed sequence: hide
 * the HUD, show the score, wait one second, compute and award money, wait two seconds, then reveal
 * the game-over buttons.
 */
using UnityEngine;
using System.Collections;

public class UIManager : MonoBehaviour {

    public static UIManager Instance;
	
	public GameObject hudPanel;
	public GameObject pausePanel;
	public GameObject gameOverPanel;
	public GameObject gameStartPanel;
	public GameObject gameOverButtons;
	public GameObject helpTipsPanel;
	public GameObject boardButton;
	public UnityEngine.UI.Text infoLabel;
	public UnityEngine.UI.Text scoreLabelGameOver;
	public UnityEngine.UI.Text cashLabelGameOver;
	
	// Use this for initialization
	
	void Awake () {
		Instance = this;
	}
	
	public void ShowPause(){
		pausePanel.SetActive(true);
	}
	
	public void ShowHud(){
		hudPanel.SetActive(true);
		pausePanel.SetActive(false);

	}
	/// <summary>
	/// Each call restarts the hide timer, so an earlier timer cannot clear a newer message early.
	/// </summary>
	public void ShowInfo(string text){
		infoLabel.text = text;
		StopCoroutine ("HideInfo");
		StartCoroutine ("HideInfo");
	}

    IEnumerator HideInfo()
    {
        yield return new WaitForSeconds(3.0f);
        infoLabel.text = string.Empty;
    }

    public void HideHud(){
		hudPanel.SetActive(false);
	}
	
	public void ShowGameOver(float score){
		// Started by name, so the score is passed as the coroutine's single argument.
		StartCoroutine ("iShowGameOver",score);
	}
	
	public void DoHelp(bool on){
		if (on){
			helpTipsPanel.SetActive(true);
		} else {
			helpTipsPanel.SetActive(false);
		}
	}
	
	IEnumerator iShowGameOver(float score){
		HideHud();
		gameOverPanel.SetActive(true);
		scoreLabelGameOver.text = "Score : " +score.ToString("n0");
		// Waits on the system clock rather than WaitForSeconds, so the delay still ends when
		// Time.timeScale is zero.
		System.DateTime timeToShowNextElement = System.DateTime.Now.AddSeconds(1);
		while (System.DateTime.Now < timeToShowNextElement){
			yield return null;
		}
		// Money is score/30, or score/5 in bought or unlocked versions: a score of 3000 gives 100,
		// or 600, before the money collected during the run is added.
		int money = System.Convert.ToInt32(score/30);
        if (XPSettings.isBoughtVersion || PlayerPrefs.GetInt("Unlock")==1){
	        money = System.Convert.ToInt32(score/5);
		}
		money += GameManager.Instance.collectedMoney;
		cashLabelGameOver.text = "Money : $"+money.ToString("n0");

		// The total is added to the player's stored money as well as displayed.
		ConfigurationDirector.Player.Money += money;
		timeToShowNextElement = System.DateTime.Now.AddSeconds(2);
		while (System.DateTime.Now < timeToShowNextElement){
			yield return null;
		}
		
		gameOverButtons.SetActive(true);
	}
	
}
