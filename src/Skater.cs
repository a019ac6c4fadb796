/*
 * Moves a skateboard rider each frame with a CharacterController, scores tricks and handles
 * crashes. Update reads the SkaterInput fields, changes playerSpeed, steers, and builds a move
 * vector. CheckForHalfPipeAndOllie applies that vector and handles ramp launches and landings, and
 * CheckForTrick scores air spins on landing. RotateToNormal then aligns the rider to the ground
 * below. The trick methods share playerSpeed, isDoingTrick, scoreThisTrick, score and
 * tricksString, and UIHelper shows the last two. Collisions start and end grinds, score props and
 * collectables, and can call Fall, which hides the model until a timed reset.
 */
using System.Collections;
using DarkTonic.MasterAudio;
using UnityEngine;

public class Skater : MonoBehaviour
{
    public Trick ollieTrick;

    public Trick halfPipeTrick;

    public Trick oneEightyTrick;

    public Trick frontFlip;

    public Trick backFlip;

    public Trick manualToe;

    public Trick manualHeel;

    public Trick staleGrab;

    public Trick starJump;

    public AudioClip skatingLoopSound;

    public AudioClip pedalSound;

    public AudioClip ollieSound;

    public AudioClip fallSound;

    public AudioClip hitSound;

    public AudioClip pipeUp;

    public AudioClip pipeDown;

    /// <summary>
    /// Yaw in degrees per second at full steer. While airborne it is multiplied by
    /// inAirRotationMultiplier and spins only the body model.
    /// </summary>
    public int playerRotationSpeed = 90;

    public Transform skater;

    public Transform skaterCrashRag;

    public Transform pedalModel;

    /// <summary>
    /// While true, Update calls CheckBalanceToFall every frame. BalanceMode flips this flag and the
    /// slider's visibility together.
    /// </summary>
    public bool trickBalanceMode;

    /// <summary>
    /// SpeedUp adds this once per frame, with no deltaTime scaling. Starting at 0 with 3.5, speed
    /// goes 3.5, 7, 10.5, then is clamped to 12 on the fourth frame.
    /// </summary>
    public float pushPower = 3.5f;

    public int maxSpeed = 12;

    /// <summary>
    /// Share of current speed removed per second by SlowDown. The manuals use 30% of it.
    /// </summary>
    public float decelerationAmount = 0.1f;

    public int inAirRotationMultiplier = 2;

    private Transform skaterCrashInstant;

    private Transform skaterCrashDollInstant;

    public bool isGrinding;

    public GameObject grindEffect;

    /// <summary>
    /// Several places use only its magnitude, 7, as a decay rate or slope pull rather than as a
    /// direction.
    /// </summary>
    public Vector3 gravity = new Vector3(0f, -7f, 0f);

    /// <summary>
    /// UIHelper copies this to the screen every frame. Tricks append to it or replace it, and
    /// ResetTrickString clears it 1.5 s later.
    /// </summary>
    public string tricksString;

    public int score;

    public bool hasFallen;

    [HideInInspector]
    public bool halfPipeUp;

    public float playerSpeed;

    public CameraPositions camPos;

    /// <summary>
    /// Dot of world up with the ground-aligned forward: 0 on flat ground, near 1 when facing up a
    /// vertical wall. It drives the duck animation and the half-pipe launch test.
    /// </summary>
    private float dotAngle;

    public CharacterController skaterController;

    private Transform myTrans;

    /// <summary>
    /// Layer of the surface last hit by the downward ray. Only layer 8 allows a half-pipe launch.
    /// </summary>
    private int raycastHitLayer;

    private Vector3 playerForward;

    private Vector3 playerRight;

    private Vector3 playerStartPos;

    private Quaternion playerStartRot;

    private Quaternion targetRot;

    private UIHelper uiHelper;

    private Animator anim;

    private AudioSource skateLoopAudioSound;

    private AudioSource trickAudio;

    /// <summary>
    /// Absolute degrees of body spin added up while airborne, whichever way the rider turns. It is
    /// reset on each takeoff and scored on landing.
    /// </summary>
    private float pipeRotation;

    private float vertOrigRot;

    public int collectablesDone;

    private SkaterInput input;

    [HideInInspector]
    public SkaterAnimation skaterAnimation;

    /// <summary>
    /// Running points of the current held trick (manual or grab). These are added to score on
    /// release, or zeroed on a crash.
    /// </summary>
    private int scoreThisTrick;

    /// <summary>
    /// While true, pushing, braking, ollies and flips are blocked.
    /// </summary>
    public bool isDoingTrick;

    private float tempGrindScore;

    /// <summary>
    /// True while airborne outside a half-pipe, so CheckForTrick can tell a landing from normal
    /// ground contact.
    /// </summary>
    public bool trickUp;

    /// <summary>
    /// True for 0.4 s after an ollie release. During that time the upward move is forced to 8.
    /// </summary>
    public bool JumpDown;

    /// <summary>
    /// Caches components and adds two AudioSources. The skating loop starts silent; trickAudio
    /// plays one-shots. The start pose is stored so a crash during a grind can put the rider back
    /// there.
    /// </summary>
    public void Start()
    {
        anim = GetComponent<Animator>();
        uiHelper = GetComponent<UIHelper>();
        skaterAnimation = GetComponent<SkaterAnimation>();
        input = GetComponent<SkaterInput>();
        skaterController = GetComponent<CharacterController>();
        myTrans = transform;
        playerForward = myTrans.forward;
        skateLoopAudioSound = gameObject.AddComponent<AudioSource>();
        skateLoopAudioSound.playOnAwake = false;
        skateLoopAudioSound.clip = skatingLoopSound;
        skateLoopAudioSound.volume = 0f;
        skateLoopAudioSound.loop = true;
        trickAudio = gameObject.AddComponent<AudioSource>();
        playerStartPos = transform.position;
        playerStartRot = transform.rotation;
    }

    public void Update()
    {
        // While crashed, speed is held at 0 and the rest of the frame is skipped until
        // ResetAfterFall clears the flag.
        if (hasFallen)
        {
            playerSpeed = 0f;
            return;
        }
        // playerForward comes from the previous frame's RotateToNormal, so the slope value is one
        // frame old.
        dotAngle = Vector3.Dot(Vector3.up, playerForward);
        if (skaterController.isGrounded && input.verticalInput > 0f && !isDoingTrick)
        {
            SpeedUp();
        }
        if (skaterController.isGrounded && input.verticalInput < 0f && !isDoingTrick)
        {
            SlowDown();
        }
        // Grinding pushes every frame whatever the input, so speed sits at maxSpeed unless an
        // animation trick blocks SpeedUp.
        if (isGrinding)
        {
            SpeedUp();
        }
        if (skaterAnimation)
        {
            skaterAnimation.SetDuckAnimation(Mathf.Abs(dotAngle));
        }
        // Pressing only starts the crouch animation. The jump itself fires on release, in
        // CheckForHalfPipeAndOllie.
        if (input.ollieButtonDown && !skaterAnimation.IsDoingATrick() && skaterController.isGrounded && !isDoingTrick)
        {
            skaterAnimation.SetOllieDown();
        }
        // Each trick method checks its own button every frame, in this order. Manuals and the grab
        // share scoreThisTrick, so their totals mix.
        FrontFlip();
        BackFlip();
        ManualToe();
        ManualHeel();
        StaleGrab();
        if (halfPipeUp)
        {
            skateLoopAudioSound.volume = 0f;
        }
        else
        {
            skateLoopAudioSound.volume = 1f;
        }
        float steer = input.horizontalInput;
        float vertical = input.verticalInput;
        if (isGrinding)
        {
            steer = 0f;
        }
        else
        {
            skaterAnimation.SetHorizontalAnimation(steer);
        }
        skaterAnimation.SetVerticalAnimation(vertical);
        // On the ground the body leans opposite the steer, up to 10 degrees (steer 1 gives -10),
        // and the root yaws. In the air only the body spins, and the landing check compares body
        // to root.
        if (!halfPipeUp && !trickUp)
        {
            float lean = steer * -10f;
            Quaternion to = Quaternion.Euler(skater.localEulerAngles.x, skater.localEulerAngles.y, lean);
            skater.localRotation = Quaternion.Slerp(skater.localRotation, to, Time.deltaTime * 1f);
            myTrans.Rotate(0f, steer * playerRotationSpeed * Time.deltaTime, 0f);
        }
        else
        {
            // Example: steer 1, speed 90, multiplier 2 gives 180 degrees per second, so one second
            // of held steer adds 180 to pipeRotation.
            float airTurn = steer * playerRotationSpeed * inAirRotationMultiplier * Time.deltaTime;
            pipeRotation += Mathf.Abs(airTurn);
            skater.Rotate(0f, airTurn, 0f);
        }
        Vector3 moveDirection = myTrans.forward * playerSpeed;
        float slope = Vector3.Dot(Vector3.up, myTrans.forward);
        // Gravity is blended toward a pull along the board by slope steepness. Slope 0 gives plain
        // (0,-7,0); at slope 0.5 it is halfway to a 7-unit push backwards when facing uphill, or
        // forwards when facing downhill.
        moveDirection += Vector3.Lerp(gravity, -myTrans.forward * gravity.magnitude * Mathf.Sign(slope), Mathf.Clamp(Mathf.Abs(slope), 0f, 1f));
        CheckForHalfPipeAndOllie(moveDirection);
        CheckForTrick();
        RotateToNormal();
        // targetRot only changes while grounded, so in the air the root keeps easing toward the
        // last ground orientation.
        myTrans.rotation = Quaternion.Slerp(myTrans.rotation, targetRot, Time.deltaTime * 2f);
        // The loop is heard only when grounded, not in an animation trick, and moving faster than
        // about 3.16 (squared speed above 10).
        if (!skaterController.isGrounded || skaterAnimation.IsDoingATrick() || !(skaterController.velocity.sqrMagnitude > 10f))
        {
            skateLoopAudioSound.volume = 0f;
        }
        else
        {
            skateLoopAudioSound.volume = 0.75f;
        }
        // Below 0.4 speed a grounded rider is snapped to a stop so the decay in SlowDown does not
        // creep forever.
        if (skaterController.isGrounded && Mathf.Abs(playerSpeed) <= 0.4f)
        {
            playerSpeed = 0f;
            skateLoopAudioSound.Stop();
        }
        // Only an upper bound is applied here; speed can go negative while rising in a half-pipe.
        if (playerSpeed > maxSpeed)
        {
            playerSpeed = maxSpeed;
        }
        if (trickBalanceMode)
        {
            CheckBalanceToFall();
        }
    }

    /// <summary>
    /// Runs after the move, so isGrounded reflects this frame's Move.
    /// </summary>
    private void CheckForTrick()
    {
        if (!skaterController.isGrounded && !halfPipeUp && !trickUp)
        {
            trickUp = true;
            pipeRotation = 0f;
        }
        if (trickUp && skaterController.isGrounded)
        {
            trickUp = false;
            float facingDot = Vector3.Dot(myTrans.forward, skater.forward);
            // A body more than about 72 degrees off the root's line crashes. A body turned fully
            // backwards still passes, because the absolute value is used.
            if (Mathf.Abs(facingDot) < 0.3f)
            {
                Fall();
            }
            else if (pipeRotation > oneEightyTrick.rotation.z * oneEightyTrick.dotAngle)
            {
                // Spin is rounded to half turns: 370 degrees gives round(2.06) = 2, which scores
                // twice the trick's points and shows as 360.
                float halfTurns = Mathf.Round(pipeRotation / 180f);
                int trickPoints = (int)(oneEightyTrick.points * halfTurns);
                score += trickPoints;
                MasterAudio.PlaySound("Points");
                tricksString += " -- " + oneEightyTrick.trickText + " " + 180f * halfTurns + " --  " + trickPoints + " points!!!";
            }
            // Started on every landing, even one with no trick. Each coroutine clears the text 1.5
            // s after its own start, so it can wipe newer text.
            StartCoroutine(ResetTrickString());
        }
    }

    private void CheckForHalfPipeAndOllie(Vector3 moveDirection)
    {
        // A launch needs the slope dot at or above halfPipeTrick.dotAngle, speed above 65% of
        // maxSpeed (7.8 of 12), no launch already under way, and layer 8 ground.
        if (dotAngle >= halfPipeTrick.dotAngle && playerSpeed > maxSpeed * 0.65f && !halfPipeUp && raycastHitLayer == 8)
        {
            halfPipeUp = true;
            pipeRotation = 0f;
            tricksString = tricksString + " -- " + halfPipeTrick.trickText;
            trickAudio.PlayOneShot(pipeUp);
        }
        if (halfPipeUp)
        {
            // Holding the grab turns animator layer 1 off; otherwise it is fully on while in the
            // half-pipe.
            if (input.staleGrab)
            {
                skaterAnimation.SetLayerMaskByLayerNumber(1, 0f);
            }
            else
            {
                skaterAnimation.SetLayerMaskByLayerNumber(1, 1f);
            }
            // The horizontal and slope parts of Update's vector are dropped here. The rider rises
            // at 1.5 times speed, and speed falls by 7 per second, so from 12 the rise stops after
            // about 1.7 s and speed turns negative on the way down.
            moveDirection = Vector3.up * playerSpeed * 1.5f;
            playerSpeed -= Time.deltaTime * gravity.magnitude;
        }
        // The JumpDown guard stops a second ollie from starting inside the 0.4 s jump window.
        if (input.ollieButtonUp && !JumpDown && skaterController.isGrounded && !isDoingTrick)
        {
            StartCoroutine(OllieJump());
        }
        if (JumpDown && !halfPipeUp)
        {
            moveDirection.y = 8f;
        }
        moveDirection.y -= Time.deltaTime * (gravity.magnitude * 0.1f);
        // Move takes a displacement, so the velocity-like vector is scaled by deltaTime.
        skaterController.Move(moveDirection * Time.deltaTime);
        if (halfPipeUp && skaterController.isGrounded)
        {
            skaterAnimation.SetLayerMaskByLayerNumber(1, 0f);
            trickAudio.PlayOneShot(pipeDown);
            halfPipeUp = false;
            // The root is turned around, and the negative descent speed is flipped so the rider
            // rolls out forward in the new direction.
            myTrans.forward = -myTrans.forward;
            playerSpeed *= -1f;
            float facingDot = Vector3.Dot(myTrans.forward, skater.forward);
            // Tolerance is tighter than for a flat-ground landing: about 53 degrees off the line
            // crashes.
            if (Mathf.Abs(facingDot) < 0.6f)
            {
                Fall();
            }
            else if (pipeRotation > oneEightyTrick.rotation.z * oneEightyTrick.dotAngle)
            {
                float halfTurns = Mathf.Round(pipeRotation / 180f);
                int trickPoints = (int)(oneEightyTrick.points * halfTurns);
                score += trickPoints;
                MasterAudio.PlaySound("Points");
                tricksString += " -- " + oneEightyTrick.trickText + " " + 180f * halfTurns + " --  " + trickPoints + " points!!!";
            }
            // The body is snapped to the new root facing so the next spin starts from zero offset.
            skater.forward = myTrans.forward;
            StartCoroutine(ResetTrickString());
        }
    }

    private IEnumerator OllieJump()
    {
        JumpDown = true;
        Ollie();
        yield return new WaitForSeconds(0.4f);
        JumpDown = false;
    }

    /// <summary>
    /// Unity calls this for each contact during skaterController.Move, so it can run several times
    /// a frame. Every tag block below is checked independently.
    /// </summary>
    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if (hit.collider.CompareTag("Slider"))
        {
            // Only the first contact of a grind toggles balance mode on and clears the grind
            // tally.
            if (!isGrinding)
            {
                BalanceMode();
                tempGrindScore = 0f;
            }
            skaterAnimation.SetAnimByString("Grind", true);
            grindEffect.SetActive(true);
            isGrinding = true;
            isDoingTrick = true;
            camPos.SetGrindPosition();
            // The text shows the tally before this contact: the first three hits show 0, 3 and 6
            // while score rises by 3 each time.
            tricksString = " -- Royal! + " + tempGrindScore;
            score += 3;
            tempGrindScore += 3f;
            MasterAudio.PlaySound("Grind");
        }
        // Any other contact, or a slider contact while not grounded, ends the grind. BalanceMode
        // toggles the slider back off.
        if (!hit.collider.CompareTag("Slider") || !skaterController.isGrounded)
        {
            if (isGrinding)
            {
                BalanceMode();
                skaterAnimation.SetAnimByString("Grind", false);
                grindEffect.SetActive(false);
                isGrinding = false;
                isDoingTrick = false;
                camPos.SetHomePosition();
                tricksString = string.Empty;
            }
        }
        if (hit.collider.CompareTag("Hitable"))
        {
            Rigidbody attachedRigidbody = hit.collider.attachedRigidbody;
            HitAble hitAble = attachedRigidbody.gameObject.GetComponent<HitAble>();
            // A prop that is already hit gives nothing, and the return also skips the later tag
            // checks.
            if (hitAble.beenHit)
            {
                return;
            }
            score += hitAble.points;
            if (!uiHelper.showingInfoToo)
            {
                uiHelper.StartCoroutine(uiHelper.ShowInfoToo(hitAble.nameOfProp));
            }
            hitAble.StartCoroutine(hitAble.WaitAndDeactivate());
            hitAble.PlaySound();
            // A non-kinematic prop is kicked with twice the rider's velocity.
            if (attachedRigidbody != null && !attachedRigidbody.isKinematic)
            {
                attachedRigidbody.velocity += hit.controller.velocity * 2f;
            }
        }
        if (hit.collider.CompareTag("Death"))
        {
            Fall();
        }
        if (hit.collider.CompareTag("Bounce"))
        {
            Bounce bounce = hit.gameObject.GetComponent<Bounce>();
            bounce.PlaySound();
            score += bounce.points;
            if (!uiHelper.showingInfoToo)
            {
                uiHelper.StartCoroutine(uiHelper.ShowInfoToo(bounce.nameOfProp));
            }
        }
        // Everything after this point runs only for collectables, which score once each like
        // props.
        if (!hit.collider.CompareTag("Collectable"))
        {
            return;
        }
        Rigidbody collectableBody = hit.collider.attachedRigidbody;
        Collectable collectable = collectableBody.gameObject.GetComponent<Collectable>();
        if (collectable.beenHit)
        {
            return;
        }
        score += collectable.points;
        collectablesDone++;
        if (!uiHelper.showingInfoToo)
        {
            // The message always reports the total out of 5, whatever the number of collectables
            // placed.
            uiHelper.StartCoroutine(uiHelper.ShowInfoToo(collectablesDone + " out of 5 " + collectable.nameOfProp + " found"));
        }
        collectable.StartCoroutine(collectable.WaitAndDeactivate());
        collectable.PlaySound();
    }

    /// <summary>
    /// Hides the rider model and drops a ragdoll at its pose. The reset coroutine later removes the
    /// ragdoll and restores control. A second crash before that reset does nothing.
    /// </summary>
    private void Fall()
    {
        if (hasFallen)
        {
            return;
        }
        // The body is aligned to the root so the ragdoll spawns facing the direction of travel.
        skater.forward = myTrans.forward;
        hasFallen = true;
        skateLoopAudioSound.Stop();
        trickAudio.PlayOneShot(fallSound);
        skater.gameObject.SetActive(false);
        // The ragdoll is kept so ResetAfterFall can destroy it.
        skaterCrashDollInstant = Instantiate(skaterCrashRag, skater.position, skater.rotation);
        StartCoroutine(iResetAfterFall());
    }

    private void Ollie()
    {
        // Ollie points are added at takeoff, before any landing check.
        int points = ollieTrick.points;
        score += points;
        tricksString = tricksString + " -- " + ollieTrick.trickText + " " + points;
        // The coroutine runs on SkaterAnimation. Its 0.7 s isDoingATrick window blocks SpeedUp,
        // SlowDown and a new ollie.
        skaterAnimation.StartCoroutine(skaterAnimation.DoOllie());
        if (!halfPipeUp)
        {
            trickAudio.PlayOneShot(ollieSound);
        }
        StartCoroutine(ResetTrickString());
    }

    /// <summary>
    /// Held airborne trick. Points are added every frame the button is held, so 60 frames at 1
    /// point gives 60. The rate is doubled in a half-pipe. Release banks them into score.
    /// </summary>
    private void StaleGrab()
    {
        int points = staleGrab.points;
        if (input.staleGrab && !skaterController.isGrounded)
        {
            if (halfPipeUp)
            {
                points *= 2;
            }
            scoreThisTrick += points;
            MasterAudio.PlaySound("Points");
            tricksString = staleGrab.trickText + " " + scoreThisTrick + " points!";
            if (!staleGrab.doingTrick)
            {
                skaterAnimation.SetAnimByString("StaleGrab", true);
            }
            staleGrab.doingTrick = true;
            isDoingTrick = true;
        }
        else if (!input.staleGrab && staleGrab.doingTrick)
        {
            isDoingTrick = false;
            score += scoreThisTrick;
            scoreThisTrick = 0;
            staleGrab.doingTrick = false;
            skaterAnimation.SetAnimByString("StaleGrab", false);
        }
        // The first branch needs to be airborne, so on touchdown doingTrick is still set from the
        // air. Landing while still holding therefore crashes and loses the tally.
        if (input.staleGrab && staleGrab.doingTrick && skaterController.isGrounded)
        {
            isDoingTrick = false;
            staleGrab.doingTrick = false;
            Fall();
            tricksString = "Points lost";
            scoreThisTrick = 0;
        }
    }

    /// <summary>
    /// Held grounded trick. Each frame it scores and removes 30% of the braking rate: with 0.1,
    /// that is about 3% of speed per second.
    /// </summary>
    private void ManualToe()
    {
        if (input.manualToe && skaterController.isGrounded)
        {
            playerSpeed -= decelerationAmount * 0.3f * Time.deltaTime * playerSpeed;
            scoreThisTrick += manualToe.points;
            MasterAudio.PlaySound("Points");
            tricksString = manualToe.trickText + " " + scoreThisTrick + " points!";
            if (!manualToe.doingTrick)
            {
                skaterAnimation.SetAnimByString("ManualToe", true);
            }
            manualToe.doingTrick = true;
            isDoingTrick = true;
        }
        else if (!input.manualToe && manualToe.doingTrick)
        {
            isDoingTrick = false;
            score += scoreThisTrick;
            scoreThisTrick = 0;
            manualToe.doingTrick = false;
            skaterAnimation.SetAnimByString("ManualToe", false);
        }
        // If speed drops below 1 while the manual is held, the rider crashes. This runs before
        // Update's 0.4 stop snap, so a long manual always ends this way.
        if (input.manualToe && manualToe.doingTrick && skaterController.isGrounded && playerSpeed < 1f)
        {
            isDoingTrick = false;
            manualToe.doingTrick = false;
            Fall();
            tricksString = "Points lost";
            scoreThisTrick = 0;
        }
    }

    /// <summary>
    /// Mirrors ManualToe with its own button and animation, sharing scoreThisTrick and isDoingTrick
    /// with it.
    /// </summary>
    private void ManualHeel()
    {
        if (input.manualHeel && skaterController.isGrounded)
        {
            playerSpeed -= decelerationAmount * 0.3f * Time.deltaTime * playerSpeed;
            scoreThisTrick += manualHeel.points;
            MasterAudio.PlaySound("Points");
            tricksString = manualHeel.trickText + " " + scoreThisTrick + " points!";
            if (!manualHeel.doingTrick)
            {
                skaterAnimation.SetAnimByString("ManualHeel", true);
            }
            manualHeel.doingTrick = true;
            isDoingTrick = true;
        }
        else if (!input.manualHeel && manualHeel.doingTrick)
        {
            isDoingTrick = false;
            score += scoreThisTrick;
            scoreThisTrick = 0;
            manualHeel.doingTrick = false;
            skaterAnimation.SetAnimByString("ManualHeel", false);
        }
        if (input.manualHeel && manualHeel.doingTrick && skaterController.isGrounded && playerSpeed < 1f)
        {
            isDoingTrick = false;
            manualHeel.doingTrick = false;
            Fall();
            tricksString = "Points lost";
            scoreThisTrick = 0;
        }
    }

    /// <summary>
    /// Blocked while an animation coroutine runs. The Min clamp keeps a push from overshooting
    /// maxSpeed.
    /// </summary>
    private void SpeedUp()
    {
        if (!skaterAnimation.IsDoingATrick())
        {
            playerSpeed += pushPower;
            playerSpeed = Mathf.Min(playerSpeed, maxSpeed);
            if (!skateLoopAudioSound.isPlaying)
            {
                skateLoopAudioSound.Play();
            }
        }
    }

    private void SlowDown()
    {
        if (!skaterAnimation.IsDoingATrick())
        {
            // Exponential decay: speed times (1 - 0.1 × deltaTime). At 12 and 60 fps that is about
            // 0.02 per frame.
            playerSpeed -= decelerationAmount * Time.deltaTime * playerSpeed;
            if (!skateLoopAudioSound.isPlaying)
            {
                skateLoopAudioSound.Play();
            }
        }
    }

    /// <summary>
    /// The flip runs only airborne and with no trick running. Points are added at once, and
    /// iResetTrick frees the flag after 1 s, so holding the button flips again each second.
    /// </summary>
    private void FrontFlip()
    {
        if (input.frontFlip && !skaterController.isGrounded && !isDoingTrick)
        {
            isDoingTrick = true;
            skaterAnimation.SetAnimByString("FrontFlip", true);
            tricksString = tricksString + " -- " + frontFlip.trickText + " + " + frontFlip.points;
            StartCoroutine(iResetTrick());
            score += frontFlip.points;
        }
    }

    /// <summary>
    /// Same flow as FrontFlip, with the backflip animation and points.
    /// </summary>
    private void BackFlip()
    {
        if (input.backFlip && !skaterController.isGrounded && !isDoingTrick)
        {
            isDoingTrick = true;
            skaterAnimation.SetAnimByString("BackFlip", true);
            StartCoroutine(iResetTrick());
            tricksString = tricksString + " -- " + backFlip.trickText + " + " + backFlip.points;
            score += backFlip.points;
        }
    }

    private IEnumerator iResetTrick()
    {
        yield return new WaitForSeconds(1f);
        isDoingTrick = false;
    }

    /// <summary>
    /// Restores control and the model. If the crash happened mid-grind, the rider is also moved
    /// back to the start position and the grind is ended.
    /// </summary>
    public void ResetAfterFall()
    {
        hasFallen = false;
        Destroy(skaterCrashDollInstant.gameObject);
        skater.gameObject.SetActive(true);
        if (isGrinding)
        {
            transform.position = playerStartPos;
            BalanceMode();
            skaterAnimation.SetAnimByString("Grind", false);
            grindEffect.SetActive(false);
            isGrinding = false;
            isDoingTrick = false;
            camPos.SetHomePosition();
            tricksString = string.Empty;
        }
    }

    /// <summary>
    /// Crash to restore takes 2.5 s: the fade starts after 1 s, and control returns 1.5 s later.
    /// </summary>
    private IEnumerator iResetAfterFall()
    {
        yield return new WaitForSeconds(1f);
        GetComponent<FadeInOut>().StartCoroutine(GetComponent<FadeInOut>().FadeToBlackThenBack());
        yield return new WaitForSeconds(1.5f);
        ResetAfterFall();
    }

    private void RotateToNormal()
    {
        // The ray starts 1 unit above the rider and reaches 120 units down. If nothing is hit, all
        // ground data keeps its last values.
        Ray ray = new Ray(myTrans.position + Vector3.up, -Vector3.up);
        RaycastHit hitInfo;
        if (Physics.Raycast(ray, out hitInfo, 120f))
        {
            // Two cross products project the root's forward onto the hit surface, giving a forward
            // that lies along the ground.
            playerRight = Vector3.Cross(hitInfo.normal, myTrans.forward);
            playerForward = Vector3.Cross(playerRight, hitInfo.normal);
            if (skaterController.isGrounded)
            {
                targetRot = Quaternion.LookRotation(playerForward, hitInfo.normal);
            }
            // The layer is recorded even in the air, so the half-pipe test uses whatever is below
            // the rider.
            raycastHitLayer = hitInfo.transform.gameObject.layer;
        }
    }

    private void CheckBalanceToFall()
    {
        // Slider values beyond ±0.6 crash the rider.
        if (Mathf.Abs(uiHelper.slider.value) > 0.6f)
        {
            Fall();
        }
    }

    /// <summary>
    /// Called at grind start, grind end and reset. Each call flips the flag and the slider
    /// visibility, so they stay in step only if the calls pair up.
    /// </summary>
    public void BalanceMode()
    {
        if (trickBalanceMode)
        {
            trickBalanceMode = false;
        }
        else
        {
            trickBalanceMode = true;
        }
        uiHelper.BalanceSliderMode();
    }

    /// <summary>
    /// Each call waits on its own timer; overlapping calls each clear the text when they finish.
    /// </summary>
    private IEnumerator ResetTrickString()
    {
        yield return new WaitForSeconds(1.5f);
        tricksString = string.Empty;
    }
}
