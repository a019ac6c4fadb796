/*
 * Assembles the level's objects without waking any of them. The helpers make named, tagged objects
 * that can be parented, hidden or given a box collider. Build then wires these into the UI, the
 * rider, the camera rig and the course. Each component's fields are filled right after it is
 * added, and private serialized ones are set by reflection. This puts them in place before the
 * first Engine.Step sends Awake to the active root trees, skipping the inactive ones. Build
 * returns the Skater for the host to inspect.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Builds in code the level that the Unity scene would hold (the scene is not part of the sources):
/// the rider, the camera, the course with its props, and the UI, with their inspector fields set. The
/// first Engine.Step wakes it. The rider starts at the origin facing +z: the rail lies ahead, then
/// the half pipe; the Hitable and Bounce props lie to the left (-x), the Collectable and the Death
/// box to the right, the rail zone and the barrier behind.
/// </summary>
public static class Level {

	/// <summary>
	/// Names and tags the object, parents it, then places it at position in the parent's space.
	/// With no parent, that local position is the world position.
	/// </summary>
	static GameObject Make (string name, Vector3 position, Transform parent = null, string tag = "Untagged")
	{
		GameObject go = new GameObject (name) { tag = tag };
		go.transform.SetParent (parent);
		go.transform.localPosition = position;
		return go;
	}

	/// <summary>
	/// Deactivated at once, so the first Step's wake passes over it and all its children until
	/// something activates it.
	/// </summary>
	static GameObject Inactive (string name, Transform parent = null, string tag = "Untagged")
	{
		GameObject go = Make (name, Vector3.zero, parent, tag);
		go.SetActive (false);
		return go;
	}

	/// <summary>
	/// Always a root object. The collider is solid unless trigger is set, and size is its full
	/// extent. For example, a box of height 1 centred at y 0.5 rests on the ground's top at y 0.
	/// </summary>
	static GameObject Box (string name, Vector3 position, Vector3 size, string tag = "Untagged", bool trigger = false)
	{
		GameObject go = Make (name, position, null, tag);
		BoxCollider box = go.AddComponent<BoxCollider> ();
		box.size = size;
		box.isTrigger = trigger;
		return go;
	}

	static Text Label (string name, Transform parent) => Make (name, Vector3.zero, parent).AddComponent<Text> ();

	static Trick Trick (string text, int points) => new Trick { trickText = text, points = points };

	// Sets a private [SerializeField] field, as Unity's loader does.
	static void Serialized (object target, string field, object value) => target.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue (target, value);

	/// <summary>
	/// The biker flag only swaps BikerAnimation in for SkaterAnimation; the rest of the level is
	/// the same either way.
	/// </summary>
	public static Skater Build (bool biker)
	{
		UIManager ui = Make ("UI", Vector3.zero).AddComponent<UIManager> ();
		ui.hudPanel = Make ("HUD", Vector3.zero);
		ui.pausePanel = Inactive ("Pause");
		ui.gameOverPanel = Inactive ("GameOver");
		ui.gameStartPanel = Inactive ("GameStart");
		// A child of the inactive GameOver panel, so it stays out of the active hierarchy until
		// both it and its parent are active.
		ui.gameOverButtons = Inactive ("GameOverButtons", ui.gameOverPanel.transform);
		ui.helpTipsPanel = Inactive ("HelpTips");
		ui.boardButton = Make ("BoardButton", Vector3.zero);
		ui.infoLabel = Label ("InfoLabel", ui.hudPanel.transform);
		ui.scoreLabelGameOver = Label ("ScoreLabel", ui.gameOverPanel.transform);
		ui.cashLabelGameOver = Label ("CashLabel", ui.gameOverPanel.transform);
		Make ("GameManager", Vector3.zero).AddComponent<GameManager> ();
		// The host prints this image's alpha only while the image is enabled.
		Make ("Fade", Vector3.zero).AddComponent<Image> ().color = Color.black;
		GameObject balance = Make ("BalanceSlider", Vector3.zero);
		// The controller's slider is a component on its own object, which is then hidden with it.
		balance.AddComponent<SkiUIControllerHorizontal> ().slider = balance.AddComponent<Slider> ();
		balance.SetActive (false);
		foreach (string button in new[] { "Ollie", "FrontFlip" }) {
			GameObject go = Make (button + "Button", Vector3.zero);
			go.AddComponent<ButtonHandler> ().Name = button;
			go.AddComponent<Button> ();
			go.AddComponent<Image> ();
			// Only the FrontFlip button is marked as an air button. Each button's Name is the
			// CrossPlatformInput button that its ButtonHandler presses and releases.
			go.AddComponent<ButtonsToggle> ().airButton = button == "FrontFlip";
		}

		GameObject rider = Make ("SkaterController", Vector3.zero);
		rider.AddComponent<CharacterController> ();
		// The rail zone's slide moves the rider by its body.
		rider.AddComponent<Rigidbody> ().isKinematic = true;
		Animator animator = rider.AddComponent<Animator> ();
		rider.AddComponent<SkaterInput> ();
		// BikerAnimation is stored as a SkaterAnimation, so it derives from it. Either way it
		// drives the rider's one Animator.
		SkaterAnimation skaterAnimation = biker ? rider.AddComponent<BikerAnimation> () : rider.AddComponent<SkaterAnimation> ();
		skaterAnimation.animator = animator;
		UIHelper uiHelper = rider.AddComponent<UIHelper> ();
		uiHelper.info = Label ("Info", ui.hudPanel.transform);
		uiHelper.infoToo = Label ("InfoToo", ui.hudPanel.transform);
		uiHelper.score = Label ("Score", ui.hudPanel.transform);
		uiHelper.balanceSlider = balance;
		rider.AddComponent<FadeInOut> ();
		Skater skater = rider.AddComponent<Skater> ();
		rider.AddComponent<ManFall> ();
		skater.tricksString = "";
		// The model sits at the rider's origin. The two wheels below hang from it, 0.4 ahead and
		// 0.4 behind, 0.1 up.
		skater.skater = Make ("Model", Vector3.zero, rider.transform).transform;
		foreach (float z in new[] { 0.4f, -0.4f }) {
			SpinWheels wheel = Make ("Wheel", new Vector3 (0, 0.1f, z), skater.skater).AddComponent<SpinWheels> ();
			wheel.carScript = skater;
			wheel.spinDirection = SpinDirection.forwards;
		}
		// One unit above the rider's origin and parented to it, so the camera follows a point that
		// moves with the rider.
		Transform cameraTarget = Make ("CameraTarget", Vector3.up, rider.transform).transform;
		skater.grindEffect = Inactive ("GrindEffect", rider.transform);
		// The ragdoll is a root object, not under the rider, so the rider's movement does not
		// carry it.
		skater.skaterCrashRag = Inactive ("Ragdoll").transform;
		skater.ollieTrick = Trick ("Ollie", 10);
		skater.halfPipeTrick = Trick ("Half Pipe", 50);
		skater.oneEightyTrick = Trick ("180", 100);
		// Only this trick gets a rotation, 180 about z; the others keep zero.
		skater.oneEightyTrick.rotation = new Vector3 (0, 0, 180);
		skater.frontFlip = Trick ("Front Flip", 200);
		skater.backFlip = Trick ("Back Flip", 200);
		skater.manualToe = Trick ("Manual", 2);
		skater.manualHeel = Trick ("Heel Manual", 2);
		skater.staleGrab = Trick ("Stale Grab", 3);

		// The rig starts 10 behind the rider and 2.8 up. target and the two dampings are private
		// serialized fields, hence the reflection.
		CamSmoothFollow follow = Make ("CameraRig", new Vector3 (0, 2.8f, -10)).AddComponent<CamSmoothFollow> ();
		follow.skater = skater;
		Serialized (follow, "target", cameraTarget);
		Serialized (follow, "rotationDamping", 3f);
		Serialized (follow, "heightDamping", 2f);
		// homePosition is left at zero, so SetHomePosition puts the camera back on the rig's
		// origin. SetGrindPosition moves it to (2, 1, 4) in the rig's space.
		skater.camPos = Make ("Camera", Vector3.zero, follow.transform).AddComponent<CameraPositions> ();
		skater.camPos.grindPosition = new Vector3 (2, 1, 4);

		// Centred half a unit down with height 1, so its top is the plane y 0. It spans x from
		// -100 to 100 and z from -200 to 200.
		Box ("Ground", new Vector3 (0, -0.5f, 0), new Vector3 (200, 1, 400));
		// Runs along z from 30 to 66, with its top at 0.3.
		Box ("Rail", new Vector3 (0, 0.15f, 48), new Vector3 (0.4f, 0.3f, 36), "Slider");
		GameObject ramp = Box ("HalfPipe", Vector3.zero, new Vector3 (10, 0.5f, 20));
		// The only object in the level put on layer 8.
		ramp.layer = 8;
		ramp.transform.rotation = Quaternion.Euler (-60, 0, 0);
		// The rotation is set first because the position is computed from it. Euler(-60, 0, 0)
		// turns local +z into (0, 0.87, 0.5), so the slab rises at 60 degrees. The offset comes to
		// (0, 8.54, 5.22), which puts the middle of the top face's lower edge on the ground at (0,
		// 0, 80) and its upper edge at (0, 17.32, 90).
		ramp.transform.position = new Vector3 (0, 0, 80) + ramp.transform.rotation * new Vector3 (0, -0.25f, 10);

		// A unit cube resting on the ground. Its Rigidbody is left non-kinematic, unlike the
		// rider's.
		GameObject hitable = Box ("TrashCan", new Vector3 (-8, 0.5f, 0), new Vector3 (1, 1, 1), "Hitable");
		hitable.AddComponent<Rigidbody> ();
		HitAble hitAble = hitable.AddComponent<HitAble> ();
		hitAble.nameOfProp = "Trash can";
		hitAble.points = 25;
		// The trampoline gets no Rigidbody, unlike the trash can and the golden board.
		Bounce bounce = Box ("Trampoline", new Vector3 (-12, 0.5f, 0), new Vector3 (1, 1, 1), "Bounce").AddComponent<Bounce> ();
		bounce.nameOfProp = "Trampoline";
		bounce.points = 5;
		bounce.hitSoundToPlay = "Boing";
		GameObject board = Box ("GoldenBoard", new Vector3 (8, 0.5f, 0), new Vector3 (1, 1, 1), "Collectable");
		board.AddComponent<Rigidbody> ();
		Collectable collectable = board.AddComponent<Collectable> ();
		collectable.nameOfProp = "golden boards";
		collectable.points = 50;
		collectable.hitSoundToPlay = "Collect";
		// The sparkle starts as an inactive child of the board.
		collectable.effect = Inactive ("Sparkle", board.transform);
		// A plain tagged solid with no script of its own.
		Box ("Cone", new Vector3 (16, 0.5f, 0), new Vector3 (1, 1, 1), "Death");
		// The trigger spans z from -16 to -8 and y from 0 to 2. Its end point sits at z -16, the
		// edge farther from the rider's start.
		SliderJump railZone = Box ("RailZone", new Vector3 (0, 1, -12), new Vector3 (4, 2, 8), trigger: true).AddComponent<SliderJump> ();
		railZone.toPoint = Make ("RailZoneEnd", new Vector3 (0, 0, -16)).transform;
		railZone.ignoreAngleMin = 45;
		// A trigger wall 20 wide across x at z -30, beyond the rail zone.
		Box ("Barrier", new Vector3 (0, 1, -30), new Vector3 (20, 2, 1), trigger: true).AddComponent<BarrierTrigger> ();
		Box ("SpeedUp", new Vector3 (20, 0.5f, 39), new Vector3 (1, 1, 1), "SpeedUp");
		// Its centre is 0.01 from the SpeedUp cube's, so the two unit cubes overlap almost wholly
		// from the start.
		GameObject slide = Box ("Slide", new Vector3 (20, 0.5f, 39.99f), new Vector3 (1, 1, 1));
		slide.AddComponent<Rigidbody> ();
		slide.AddComponent<Slides> ();

		HerdSpawn herdSpawn = Make ("HerdSpawn", Vector3.zero).AddComponent<HerdSpawn> ();
		// The spawn list starts empty and the one inactive Herd is the only herd listed. The three
		// HerdSP objects, at x 30 and z 10, 20 and 30, are linked to nothing here beyond their
		// tag.
		herdSpawn.SpawnPointsReduced = new List<GameObject> ();
		herdSpawn.herds = new List<GameObject> { Inactive ("Herd", null, "Herd") };
		for (int i = 1; i <= 3; i++)
			Make ("HerdSP" + i, new Vector3 (30, 0, 10 * i), null, "HerdSP");
		RandomProp randomProp = Make ("RandomProp", Vector3.zero).AddComponent<RandomProp> ();
		// Three props in a row at x -20, z 20, 30 and 40.
		randomProp.props = new[] { Make ("Bench", new Vector3 (-20, 0, 20)), Make ("Kiosk", new Vector3 (-20, 0, 30)), Make ("Ramp", new Vector3 (-20, 0, 40)) };
		// The two RemoveIfBought objects differ only in removeIfNotBought: true for this one, left
		// false for the next.
		Make ("RemoveIfNotBought", Vector3.zero).AddComponent<RemoveIfBought> ().removeIfNotBought = true;
		Make ("RemoveIfBought", Vector3.zero).AddComponent<RemoveIfBought> ();
		Make ("RemoveNotUnlocked", Vector3.zero).AddComponent<RemoveNotUnlocked> ();
		Make ("RemoveIfAndroid", Vector3.zero).AddComponent<XPRemoveIfAndroid> ();
		// Returned so the host can read the rider's position, speed and state after each frame.
		return skater;
	}
}
