/*
 * Polls the cross-platform input manager every frame into public fields that Skater reads.
 * Steering is passed through directly, and vertical input ramps up over time. Ollie press and
 * release are only true on the frame they happen; the other tricks report while held.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class SkaterInput : MonoBehaviour
{
    public float horizontalInput;

    public float verticalInput;

    public bool ollieButtonDown;

    public bool ollieButtonUp;

    public bool kickFlipButtonDown;

    public bool popShoveItButtonDown;

    public bool manualToe;

    public bool manualHeel;

    public bool staleGrab;

    public bool star;

    public bool frontFlip;

    public bool backFlip;

    private void Update()
    {
        horizontalInput = CrossPlatformInputManager.GetAxis("Horizontal");
        // Vertical snaps to 0 when the axis is released, then ramps at 2 per second while held. A
        // full press reaches 1 after 0.5 s and is clamped to ±1.
        if (CrossPlatformInputManager.GetAxis("Vertical") == 0f)
        {
            verticalInput = 0f;
        }
        verticalInput += CrossPlatformInputManager.GetAxis("Vertical") * Time.deltaTime * 2f;
        verticalInput = Mathf.Clamp(verticalInput, -1f, 1f);
        ollieButtonDown = CrossPlatformInputManager.GetButtonDown("Ollie");
        ollieButtonUp = CrossPlatformInputManager.GetButtonUp("Ollie");
        manualToe = CrossPlatformInputManager.GetButton("ManualToe");
        manualHeel = CrossPlatformInputManager.GetButton("ManualHeel");
        staleGrab = CrossPlatformInputManager.GetButton("StaleGrab");
        star = CrossPlatformInputManager.GetButton("Star");
        frontFlip = CrossPlatformInputManager.GetButton("FrontFlip");
        backFlip = CrossPlatformInputManager.GetButton("BackFlip");
    }

    /// <summary>
    /// True if any listed trick flag is set. Ollie counts only on its press frame, and the kickflip
    /// and pop shove-it flags are not checked.
    /// </summary>
    public bool IsButtonPressed()
    {
        if (!ollieButtonDown && !manualToe && !manualHeel && !staleGrab && !star && !frontFlip && !backFlip)
        {
            return false;
        }
        return true;
    }
}
