using UnityEngine;

public class GameManager : MonoBehaviour {

	public static GameManager Instance;

	// Money picked up during the run, added to the game-over earnings.
	public int collectedMoney;

	void Awake () {
		Instance = this;
	}
}
