using UnityEngine;

public class ManFall : MonoBehaviour {

    private Transform thisTransform;

    void Awake()
    {
        this.thisTransform = transform;
    }

	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Only logs the name of the collider entered; nothing else reacts.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        print("Fall over" + other.name);
    }

}
