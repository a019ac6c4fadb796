/*
 * Draws an editor wire sphere of the given size and colour at this position.
 */
using UnityEngine;

public class PivotHelper : MonoBehaviour {
	
	public float size;
	public Color gColor;

    void OnDrawGizmos()
    {       
        Gizmos.color = gColor;
        Gizmos.DrawWireSphere(transform.position, size);
    }

}
