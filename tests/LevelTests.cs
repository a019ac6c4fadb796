/*
 * Plays the built level step by step in xUnit facts. Each fact starts from Play, which clears the
 * shared engine and builds a fresh level. It then feeds axes and buttons through
 * CrossPlatformInputManager and advances with Run, RunUntil or RunForReal. Run and RunUntil count
 * 60 engine steps per second, while RunForReal goes by the wall clock. Each Play replaces the
 * skater field, so a fact that calls Play twice looks up its UI helper or camera again after the
 * second call.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

// The engine is static: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// The game's jobs, played on the example's level through the engine stand-in's frames, with input
/// fed as the touch controls feed it.
/// </summary>
public class LevelTests {
	/// <summary>
	/// Null until Play runs; grounded reads the controller through it and needs Play first.
	/// </summary>
	Skater skater;

	bool grounded => skater.skaterController.isGrounded;

	void Play (bool biker = false)
	{
		// Clears the shared static engine before building, so each fact begins on its own level.
		Engine.Clear ();
		skater = Level.Build (biker);
		Engine.Step ();
	}

	static void Run (float seconds)
	{
		// Rounds to whole steps at 60 per second: Run(0.7f) makes 42 steps and Run(1.5f) 90. A
		// duration under 1/120 second rounds to zero steps.
		for (int frames = (int)Math.Round (seconds * 60); frames > 0; frames--)
			Engine.Step ();
	}

	static bool RunUntil (Func<bool> condition, float seconds)
	{
		// Checks the condition before each step and stops once it holds, so a condition already
		// true costs no step. RunUntil(c, 0.2f) makes at most 12 steps. The result is the
		// condition after the last step, so a timeout gives false to the assertion.
		for (int frames = (int)Math.Round (seconds * 60); frames > 0 && !condition (); frames--)
			Engine.Step ();
		return condition ();
	}

	// For the game-over screen, which times itself by the wall clock.
	static bool RunForReal (Func<bool> condition, float seconds)
	{
		// One step, then a 10 ms sleep, so real time passes between steps; the bound is wall-clock
		// seconds, not a step count.
		Stopwatch clock = Stopwatch.StartNew ();
		while (!condition () && clock.Elapsed.TotalSeconds < seconds) {
			Engine.Step ();
			Thread.Sleep (10);
		}
		return condition ();
	}

	static void Axis (string name, float value) => CrossPlatformInputManager.SetAxis (name, value);
	static void Press (string button) => CrossPlatformInputManager.SetButtonDown (button);
	static void Release (string button) => CrossPlatformInputManager.SetButtonUp (button);
	static string Text (string name) => GameObject.Find (name).GetComponent<Text> ().text;

	// Full steer turns the rider 90 degrees a second.
	static void Steer (float horizontal, float seconds)
	{
		Axis ("Horizontal", horizontal);
		Run (seconds);
		Axis ("Horizontal", 0);
	}

	void Ollie ()
	{
		// Holds the button for exactly one step, then requires the rider to leave the ground
		// within 12 steps.
		Press ("Ollie");
		Engine.Step ();
		Release ("Ollie");
		Assert.True (RunUntil (() => !grounded, 0.2f));
	}

	[Fact]
	public void PushingBrakingAndSteering ()
	{
		Play ();
		Axis ("Vertical", 1);
		Run (1);
		// Equal, not InRange: 60 full-throttle steps are expected to reach the cap exactly.
		Assert.Equal (skater.maxSpeed, skater.playerSpeed);
		Assert.True (grounded);
		Assert.InRange (skater.transform.position.z, 10, 12);
		Assert.Equal (0, skater.transform.position.x);
		Assert.Equal ("Score : 0", Text ("Score"));
		Axis ("Vertical", 0);
		Engine.Step ();
		Axis ("Vertical", -1);
		Run (1);
		Assert.InRange (skater.playerSpeed, 1, skater.maxSpeed - 1);
		// At the rate noted on Steer, 30 steps of full left steer give 45 degrees, so forward.x
		// should be near -0.71, past -0.5.
		Steer (-1, 0.5f);
		Assert.True (skater.transform.forward.x < -0.5f);
	}

	[Fact]
	public void OllieJumpsScoresAndClearsItsText ()
	{
		Play ();
		Ollie ();
		Assert.Equal (10, skater.score);
		// Landing gets at most 72 steps; the info text still shows then and must be blank after 42
		// more.
		Assert.True (RunUntil (() => grounded, 1.2f));
		Assert.Equal (" -- Ollie 10", Text ("Info"));
		Run (0.7f);
		Assert.Equal ("", Text ("Info"));
	}

	[Fact]
	public void FlipsScoreOnceInTheAir ()
	{
		Play ();
		Ollie ();
		Press ("FrontFlip");
		Run (1.5f);
		// Each flip adds 200 to its ollie's 10: 210 after the first pair, 420 after the second.
		Assert.Equal (210, skater.score);
		Ollie ();
		Press ("BackFlip");
		Run (1.5f);
		Assert.Equal (420, skater.score);
	}

	[Fact]
	public void ManualBanksOnReleaseAndCrashesOnceSlow ()
	{
		Play ();
		Steer (1, 0.5f);
		Axis ("Vertical", 1);
		Engine.Step ();
		Axis ("Vertical", 0);
		Press ("ManualToe");
		Run (1);
		Release ("ManualToe");
		Engine.Step ();
		Assert.Equal (120, skater.score);
		Press ("ManualToe");
		// With no throttle the held manual slows the rider until a crash, within 3600 steps. The
		// crash keeps the banked 120 and sets the text to Points lost.
		Assert.True (RunUntil (() => skater.hasFallen, 60));
		Assert.True (skater.playerSpeed < 1);
		Assert.Equal ("Points lost", skater.tricksString);
		Assert.Equal (120, skater.score);
	}

	[Fact]
	public void StaleGrabBanksOnReleaseAndCrashesOnLanding ()
	{
		Play ();
		Ollie ();
		Press ("StaleGrab");
		Run (0.5f);
		Release ("StaleGrab");
		Assert.True (RunUntil (() => grounded, 1));
		Assert.Equal (100, skater.score);
		Run (0.5f);
		Ollie ();
		Press ("StaleGrab");
		Assert.True (RunUntil (() => skater.hasFallen, 2));
		Assert.Equal ("Points lost", skater.tricksString);
		// Only the second ollie's 10 is added to the earlier 100; the grab still held at landing
		// adds nothing.
		Assert.Equal (110, skater.score);
	}

	[Fact]
	public void SpinsScoreHalfTurnsAndCrashSideways ()
	{
		Play ();
		Ollie ();
		Axis ("Horizontal", 1);
		Assert.True (RunUntil (() => grounded, 1));
		Assert.False (skater.hasFallen);
		Assert.Equal (110, skater.score);
		Assert.Contains ("180 180 --  100 points!!!", skater.tricksString);
		// A new level: 30 steps of steer turn 45 degrees in the air, so the landing crashes and
		// only the ollie's 10 counts.
		Play ();
		Ollie ();
		Steer (1, 0.5f);
		Assert.True (RunUntil (() => grounded, 1));
		Assert.True (skater.hasFallen);
		Assert.Equal (10, skater.score);
	}

	[Fact]
	public void HalfPipeLaunchesStraightUpAndRollsBack ()
	{
		Play ();
		Axis ("Vertical", 1);
		Assert.True (RunUntil (() => skater.halfPipeUp, 10));
		Vector3 launch = skater.transform.position;
		Run (1);
		Assert.True (skater.transform.position.y > launch.y + 5);
		// Exact equality: a half-pipe launch must not move the rider along z while it rises more
		// than 5 units.
		Assert.Equal (launch.z, skater.transform.position.z);
		Assert.True (RunUntil (() => grounded, 5));
		Assert.False (skater.halfPipeUp);
		Assert.True (skater.transform.forward.z < 0);
		Run (1);
		Assert.True (skater.transform.position.z < launch.z - 5);
	}

	[Fact]
	public void GrindOnTheRailAndCrashOffBalance ()
	{
		Play ();
		UIHelper ui = skater.GetComponent<UIHelper> ();
		Transform camera = GameObject.Find ("Camera").transform;
		Axis ("Vertical", 1);
		// 0.29 is the height taken as being up on the rail, and dropping below it marks leaving
		// the rail.
		Assert.True (RunUntil (() => skater.transform.position.y > 0.29f, 4));
		Run (1);
		Assert.True (skater.isGrinding);
		Assert.True (ui.balanceSlider.activeSelf);
		Assert.StartsWith (" -- Royal! + ", Text ("Info"));
		Assert.True (skater.score > 150);
		Assert.Equal (skater.camPos.grindPosition, camera.localPosition);
		Assert.True (RunUntil (() => skater.transform.position.y < 0.29f, 4));
		Run (0.2f);
		Assert.False (skater.isGrinding);
		Assert.False (ui.balanceSlider.activeSelf);
		Assert.Equal (skater.camPos.homePosition, camera.localPosition);

		Play ();
		ui = skater.GetComponent<UIHelper> ();
		Axis ("Vertical", 1);
		Assert.True (RunUntil (() => skater.transform.position.y > 0.29f, 4));
		Run (0.5f);
		// Tilting toward the side the slider already leans pushes it further off centre. The grind
		// should then fail within 120 steps with the value past 0.6. A slider at exactly 0 gives a
		// tilt of 0.
		Input.acceleration = new Vector3 (Math.Sign (ui.slider.value), 0, 0);
		Assert.True (RunUntil (() => skater.hasFallen, 2));
		Assert.True (Math.Abs (ui.slider.value) > 0.6f);
		Axis ("Vertical", 0);
		// With the throttle released, the reset within 180 steps puts the rider back at the
		// origin, off the rail, with the slider hidden.
		Assert.True (RunUntil (() => !skater.hasFallen, 3));
		Assert.Equal (Vector3.zero, skater.transform.position);
		Assert.False (skater.isGrinding);
		Assert.False (ui.balanceSlider.activeSelf);
	}

	[Fact]
	public void HitableScoresOnceAndLeavesAndASecondMessageWaits ()
	{
		Play ();
		GameObject trashCan = GameObject.Find ("TrashCan");
		Steer (-1, 1);
		Axis ("Vertical", 1);
		Assert.True (RunUntil (() => skater.score > 0, 2));
		// The trash can pays 25 on contact. Within 60 more steps it has moved past x -20 while
		// staying active, and it is inactive after 252 further steps.
		Assert.Equal (25, skater.score);
		Assert.Equal ("Trash can", Text ("InfoToo"));
		Run (1);
		Assert.True (trashCan.transform.position.x < -20);
		Assert.True (skater.score > 25);
		Assert.Equal ("Trash can", Text ("InfoToo"));
		Assert.True (trashCan.activeSelf);
		Run (4.2f);
		Assert.False (trashCan.activeSelf);
	}

	[Fact]
	public void CollectableIsFoundAndLeavesAndDeathCrashes ()
	{
		Play ();
		GameObject board = GameObject.Find ("GoldenBoard");
		Steer (1, 1);
		Axis ("Vertical", 1);
		Assert.True (RunUntil (() => skater.score > 0, 2));
		// 50 for the board, with the count out of 5 shown in the second info line.
		Assert.Equal (50, skater.score);
		Assert.Equal ("1 out of 5 golden boards found", Text ("InfoToo"));
		Assert.True (RunUntil (() => skater.hasFallen, 2));
		Run (5);
		Assert.False (board.activeSelf);
	}

	[Fact]
	public void CrashDropsTheRagdollFadesAndResets ()
	{
		Play ();
		Image fade = GameObject.Find ("Fade").GetComponent<Image> ();
		Run (3);
		// Both manuals at a standstill: two crashes in one frame, one ragdoll.
		Press ("ManualToe");
		Press ("ManualHeel");
		Engine.Step ();
		Release ("ManualToe");
		Release ("ManualHeel");
		Assert.True (skater.hasFallen);
		Assert.False (skater.skater.gameObject.activeSelf);
		Assert.NotNull (GameObject.Find ("Ragdoll(Clone)"));
		Run (2);
		Assert.True (fade.enabled && fade.color.a > 0.5f);
		// After the two-second fade the reset comes within 60 steps, removing the clone and
		// showing the rider again. The fade then clears within 360 steps.
		Assert.True (RunUntil (() => !skater.hasFallen, 1));
		Assert.Null (GameObject.Find ("Ragdoll(Clone)"));
		Assert.True (skater.skater.gameObject.activeSelf);
		Assert.True (RunUntil (() => !fade.enabled, 6));
		// After the crash and reset, 30 full-throttle steps must reach the cap again.
		Axis ("Vertical", 1);
		Run (0.5f);
		Assert.Equal (skater.maxSpeed, skater.playerSpeed);
	}

	[Fact]
	public void MenusSwitchPanelsAndInfoKeepsItsThreeSeconds ()
	{
		Play ();
		UIManager ui = UIManager.Instance;
		ui.ShowPause ();
		Assert.True (ui.pausePanel.activeSelf);
		ui.HideHud ();
		Assert.False (ui.hudPanel.activeSelf);
		ui.ShowHud ();
		Assert.False (ui.pausePanel.activeSelf);
		Assert.True (ui.hudPanel.activeSelf);
		ui.DoHelp (true);
		Assert.True (ui.helpTipsPanel.activeSelf);
		ui.DoHelp (false);
		Assert.False (ui.helpTipsPanel.activeSelf);
		ui.ShowInfo ("first");
		Run (1);
		// The second message, sent after 60 steps, gets its own three seconds: it still shows 150
		// steps later and is blank 36 steps after that, 3.1 seconds after it was sent.
		ui.ShowInfo ("second");
		Run (2.5f);
		Assert.Equal ("second", ui.infoLabel.text);
		Run (0.6f);
		Assert.Equal ("", ui.infoLabel.text);
	}

	[Fact]
	public void GameOverShowsTheScoreThenPaysTheEarnings ()
	{
		Play ();
		// 3000 is shown with a thousands separator. The buttons appear only by wall-clock time,
		// hence RunForReal, and the pay-out is 100.
		UIManager.Instance.ShowGameOver (3000);
		Assert.Equal ("Score : 3,000", Text ("ScoreLabel"));
		Assert.False (UIManager.Instance.hudPanel.activeSelf);
		Assert.True (RunForReal (() => UIManager.Instance.gameOverButtons.activeSelf, 5));
		Assert.Equal ("Money : $100", Text ("CashLabel"));
		Assert.Equal (100, ConfigurationDirector.Player.Money);

		Play ();
		// With Unlock set to 1 before the game-over, the same 3000 pays 600 instead of 100.
		PlayerPrefs.SetInt ("Unlock", 1);
		UIManager.Instance.ShowGameOver (3000);
		Assert.True (RunForReal (() => Text ("CashLabel") != "", 3));
		Assert.Equal ("Money : $600", Text ("CashLabel"));
	}

	[Fact]
	public void LevelFadesInAndEndSceneFadesOutToTheScene ()
	{
		Play ();
		Image fade = GameObject.Find ("Fade").GetComponent<Image> ();
		// The level starts nearly opaque and fades to alpha 0 within 180 steps. EndScene with 1
		// fades back out before build index 1 becomes active.
		Assert.True (fade.enabled && fade.color.a > 0.9f);
		Assert.True (RunUntil (() => !fade.enabled, 3));
		Assert.Equal (0, fade.color.a);
		GameObject.Find ("SkaterController").SendMessage ("EndScene", 1);
		Assert.True (RunUntil (() => SceneManager.GetActiveScene ().buildIndex == 1, 3));
		Assert.True (fade.enabled && fade.color.a >= 0.95f);
	}

	[Fact]
	public void BalanceSliderDriftsAndTiltPushesIt ()
	{
		Play ();
		UIHelper ui = skater.GetComponent<UIHelper> ();
		ui.BalanceSliderMode ();
		Run (1.5f);
		// After 90 steps the slider has drifted 0.3 to 0.5 to one side; tilting that way for 24
		// steps must push it past 0.5.
		float drift = ui.slider.value;
		Assert.InRange (Math.Abs (drift), 0.3f, 0.5f);
		Input.acceleration = new Vector3 (Math.Sign (drift), 0, 0);
		Run (0.4f);
		Assert.True (ui.slider.value * Math.Sign (drift) > 0.5f);
	}

	[Fact]
	public void TouchButtonsShowForGroundOrAir ()
	{
		Play ();
		Button ollie = GameObject.Find ("OllieButton").GetComponent<Button> ();
		Button flip = GameObject.Find ("FrontFlipButton").GetComponent<Button> ();
		Image flipImage = flip.GetComponent<Image> ();
		Press ("FrontFlip");
		Engine.Step ();
		// On the ground a flip press leaves no button held, the flip button and its image stay
		// disabled, and only the ollie button works; in the air this reverses.
		Assert.False (CrossPlatformInputManager.GetButton ("FrontFlip"));
		Assert.True (ollie.enabled);
		Assert.False (flip.enabled || flipImage.enabled);
		Ollie ();
		Engine.Step ();
		Assert.False (ollie.enabled);
		Assert.True (flip.enabled && flipImage.enabled);
	}

	[Fact]
	public void LevelSetUpSpawnsHerdsPicksOnePropAndRemovesByBuild ()
	{
		Play ();
		GameObject[] herds = GameObject.FindGameObjectsWithTag ("Herd");
		Vector3[] points = GameObject.FindGameObjectsWithTag ("HerdSP").Select (p => p.transform.position).ToArray ();
		// One or two herds, each on its own HerdSP point, and exactly one of the three props left
		// by the setup.
		Assert.InRange (herds.Length, 1, 2);
		Assert.All (herds, h => Assert.Contains (h.transform.position, points));
		Assert.Equal (herds.Length, herds.Select (h => h.transform.position).Distinct ().Count ());
		Assert.Single (new[] { "Bench", "Kiosk", "Ramp" }, p => GameObject.Find (p));
		Assert.Null (GameObject.Find ("RemoveIfNotBought"));
		Assert.Null (GameObject.Find ("RemoveNotUnlocked"));
		Assert.NotNull (GameObject.Find ("RemoveIfBought"));
		Assert.NotNull (GameObject.Find ("RemoveIfAndroid"));

		// Built without Play, so the platform is Android before the first step, by which
		// RemoveIfAndroid must be gone.
		Engine.Clear ();
		Level.Build (false);
		Application.platform = RuntimePlatform.Android;
		Engine.Step ();
		Assert.Null (GameObject.Find ("RemoveIfAndroid"));

		// The bought flag is static and outlives this fact, so finally puts it back for the facts
		// after it.
		XPSettings.isBoughtVersion = true;
		try {
			Play ();
			Assert.Null (GameObject.Find ("RemoveIfNotBought"));
			Assert.Null (GameObject.Find ("RemoveIfBought"));
			Assert.NotNull (GameObject.Find ("RemoveNotUnlocked"));
		} finally {
			XPSettings.isBoughtVersion = false;
		}
	}

	[Fact]
	public void RailZoneScoresAndSlidesTheRiderBarrierTurnsItAndSpeedUpPushesTheSlide ()
	{
		Play ();
		Rigidbody body = skater.GetComponent<Rigidbody> ();
		Steer (1, 2);
		Axis ("Vertical", 1);
		Assert.True (RunUntil (() => skater.score > 0, 2));
		int score = skater.score;
		Run (0.3f);
		// The rail zone keeps scoring over 18 more steps and shows the grind text. The body then
		// stops being kinematic between z -17 and -14, and the rider turns back toward +z.
		Assert.True (skater.score > score);
		Assert.Equal (" * Grind * ", skater.tricksString);
		Assert.True (RunUntil (() => !body.isKinematic, 1.5f));
		Assert.InRange (skater.transform.position.z, -17, -14);
		Assert.True (RunUntil (() => skater.transform.forward.z > 0.9f, 3));
		Assert.True (GameObject.Find ("Slide").transform.position.z > 41);
	}

	[Fact]
	public void WheelsSpinWithSpeedAndTheCameraFollowsUnlessFallen ()
	{
		Play ();
		Transform wheel = GameObject.Find ("Wheel").transform, camera = GameObject.Find ("Camera").transform;
		Quaternion still = wheel.localRotation;
		Run (0.5f);
		// With no throttle, 30 steps leave the wheel's rotation exactly as it was.
		Assert.Equal (still, wheel.localRotation);
		Axis ("Vertical", 1);
		Run (1);
		Assert.NotEqual (still, wheel.localRotation);
		// The camera trails 10 units behind in z, checked to two decimals.
		Assert.Equal (skater.transform.position.z - 10, camera.position.z, 2);

		Play ();
		camera = GameObject.Find ("Camera").transform;
		Steer (1, 0.5f);
		// The manual pressed with no speed crashes the rider, and the camera holds its position
		// from then on.
		Press ("ManualToe");
		Engine.Step ();
		Vector3 frozen = camera.position;
		Run (0.5f);
		Assert.Equal (frozen, camera.position);
	}

	[Fact]
	public void BikerRidesAndOlliesWithLayerOneHeld ()
	{
		Play (true);
		Axis ("Vertical", 1);
		Run (0.5f);
		Assert.Equal (skater.maxSpeed, skater.playerSpeed);
		Ollie ();
		Run (1);
		Assert.Equal (10, skater.score);
		// The biker's animator keeps layer 1 at full weight.
		Assert.Equal (1, skater.GetComponent<Animator> ().GetLayerWeight (1));
	}

	[Fact]
	public void TimedAnimationsHoldTheTrickAndBlockPushing ()
	{
		Play ();
		SkaterAnimation animation = skater.skaterAnimation;
		animation.StartCoroutine (animation.DoKickFlip ());
		Axis ("Vertical", 1);
		// The kick flip blocks pushing and ends between 66 and 78 steps, so speed is 0 while it
		// runs and at the cap right after. The ollie ends between 36 and 45 steps.
		Run (1.1f);
		Assert.True (animation.IsDoingATrick ());
		Assert.Equal (0, skater.playerSpeed);
		Run (0.2f);
		Assert.False (animation.IsDoingATrick ());
		Assert.Equal (skater.maxSpeed, skater.playerSpeed);
		animation.StartCoroutine (animation.DoOllie ());
		Run (0.6f);
		Assert.True (animation.IsDoingATrick ());
		Run (0.15f);
		Assert.False (animation.IsDoingATrick ());
		animation.StartCoroutine (animation.DoPopShoveIt ());
		Assert.True (skater.GetComponent<Animator> ().GetBool ("PopShoveIt"));
	}
}
