/*
 * On Start, hides every prop and activates one picked at random, keeping it in choosen.
 */
using UnityEngine;

public class RandomProp : MonoBehaviour {
	
	public GameObject[] props;
	
	public GameObject choosen;
	
	// Use this for initialization
	void Start () {
		for (int i =0;i<props.Length;i++){
			props[i].SetActive(false);
		}
		
		choosen = props[Random.Range(0,props.Length)];
		
		choosen.SetActive(true);
	}
}
