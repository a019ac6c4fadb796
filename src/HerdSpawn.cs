/*
 * On Awake, spawns a random number of herds at distinct spawn points tagged "HerdSP". Each spawn
 * picks a remaining point at random, instantiates a random herd prefab at its position and
 * rotation, and removes that point so it cannot be reused.
 */
using UnityEngine;
using System.Collections.Generic;

public class HerdSpawn : MonoBehaviour {
	public List<GameObject> SpawnPointsReduced;
	public List<GameObject> herds;
	public GameObject[] spawnPoints;
	// Use this for initialization
	void Awake () {
		spawnPoints = GameObject.FindGameObjectsWithTag("HerdSP");
		foreach (var sp in spawnPoints) {
			SpawnPointsReduced.Add(sp);
		}
		// The integer maximum is exclusive, so with 5 points, 1 to 4 herds spawn.
		int number = Random.Range(1,spawnPoints.Length);
		for (int i=0; i<number; i++){
			int index = Random.Range(0,SpawnPointsReduced.Count);
			GameObject spawnPoint = SpawnPointsReduced[index];
			Instantiate(herds[Random.Range(0,herds.Count)],spawnPoint.transform.position,spawnPoint.transform.rotation);
			SpawnPointsReduced.RemoveAt(index);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
