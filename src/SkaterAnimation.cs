/*
 * Wraps Animator parameter calls for the rider and runs timed trick animations. The coroutines
 * hold isDoingATrick true for a fixed time, and Skater reads it to block pushing, braking and
 * ollies. The animator field is set in the Inspector; Start only fetches the input component.
 */
using System.Collections;
using UnityEngine;

public class SkaterAnimation : MonoBehaviour
{
    public Animator animator;

    public bool isDoingATrick;

    public SkaterInput input;

    private void Start()
    {
        input = GetComponent<SkaterInput>();
    }

    private void Update()
    {
    }

    public void SetSpeed(float speed)
    {
        // Speed reaches the animator at 30%: 10 becomes 3.
        speed *= 0.3f;
        animator.SetFloat("Speed", speed);
    }

    public void SetHorizontalAnimation(float horizontal)
    {
        animator.SetFloat("Horizontal", horizontal);
    }

    public void SetVerticalAnimation(float vertical)
    {
        animator.SetFloat("Vertical", vertical);
    }

    public void SetDuckAnimation(float angle)
    {
        animator.SetFloat("DuckAngle", angle);
    }

    public void SetOllieDown()
    {
        animator.SetBool("OllieDown", true);
    }

    public void SetOllieDown(bool isDown)
    {
        animator.SetBool("OllieDown", isDown);
    }

    public void SetFall()
    {
        animator.SetTrigger("Fall");
    }

    public void SetFallReset()
    {
        animator.SetTrigger("FallReset");
    }

    /// <summary>
    /// This overload sets a bool parameter named exactly as given; the two-argument overload fires
    /// triggers instead.
    /// </summary>
    public void SetAnimByString(string name)
    {
        animator.SetBool(name, true);
    }

    public void SetLayerMaskByLayerNumber(int num, float weight)
    {
        animator.SetLayerWeight(num, weight);
    }

    /// <summary>
    /// Switches from crouch to jump pose and holds animator layer 1 at full weight for 0.7 s.
    /// </summary>
    public IEnumerator DoOllie()
    {
        isDoingATrick = true;
        animator.SetBool("OllieDown", false);
        animator.SetBool("OllieUp", true);
        animator.SetLayerWeight(1, 1f);
        yield return new WaitForSeconds(0.7f);
        animator.SetLayerWeight(1, 0f);
        animator.SetBool("OllieUp", false);
        isDoingATrick = false;
    }

    public IEnumerator DoNoHander()
    {
        isDoingATrick = true;
        animator.SetTrigger("NoHander");
        yield return new WaitForSeconds(0.7f);
        isDoingATrick = false;
    }

    public IEnumerator DoNoFooter()
    {
        isDoingATrick = true;
        animator.SetTrigger("NoFooter");
        yield return new WaitForSeconds(0.7f);
        isDoingATrick = false;
    }

    public void SetAnimByString(string name, bool flag)
    {
        // Fires the trigger named with On or Off appended, so "Grind" true fires GrindOn.
        string triggerName = name + "On";
        if (!flag)
        {
            triggerName = name + "Off";
        }
        animator.SetTrigger(triggerName);
    }

    public IEnumerator DoKickFlip()
    {
        isDoingATrick = true;
        animator.SetTrigger("KickFlip");
        // The two waits add up to 1.2 s of trick lock.
        yield return new WaitForSeconds(0.2f);
        yield return new WaitForSeconds(1f);
        isDoingATrick = false;
    }

    public IEnumerator DoPopShoveIt()
    {
        isDoingATrick = true;
        animator.SetTrigger("PopShoveIt");
        yield return new WaitForSeconds(0.2f);
        yield return new WaitForSeconds(1f);
        isDoingATrick = false;
    }

    private IEnumerator DoFall()
    {
        isDoingATrick = true;
        animator.SetTrigger("Fall");
        yield return new WaitForSeconds(3f);
        isDoingATrick = false;
    }

    public bool IsDoingATrick()
    {
        return isDoingATrick;
    }
}
