/*
 * Component whose Start and Update are empty; it keeps no state.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class SkaterInputMobile : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
