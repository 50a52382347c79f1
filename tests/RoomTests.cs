/*
 * Exercises room scenes and the behaviour-tree tasks they use: switching between VR and normal
 * play, task success rules, tweened moves, ghost spawning, the nightmare scare sequence and timed
 * screen effects. Most tests either build a small scene with Make and Scenes.Add or load a room,
 * then advance time with Engine.Run and inspect components. Task tests go through Succeeds, which
 * calls OnStart and then one OnUpdate, so a task passes only if it reports Success on that first
 * update. AssertMode is the shared check on the objects that follow the mode, used after a load
 * and after a switch.
 */
using System;
using System.IO;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.DOTween;
using BehaviorDesigner.Runtime.Tasks.EGO;
using EGO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Mode = EGO.GameOptions.gameState;
using Room = BehaviorDesigner.Runtime.Tasks.EGO.CheckRoomMode.ChooseRoomMode;
using State = EGO.GameOptions.roomState;

public class RoomTests
{
	static GameObject Make(string name, float x = 0, float z = 5, Transform parent = null)
	{
		// Objects sit on the ground plane at the given x and z, with z 5 by default.
		GameObject go = Scenes.Make(name, parent);
		go.transform.position = new Vector3(x, 0, z);
		return go;
	}

	static bool Succeeds(Task task)
	{
		task.OnStart();
		return task.OnUpdate() == TaskStatus.Success;
	}

	static DOMoveToObject Move(GameObject to, float time, bool snap)
	{
		// The correction lifts the end point by one unit, so moving to an object at (3, 0, 0) ends
		// at (3, 1, 0).
		return new DOMoveToObject { targetGameObject = new SharedGameObject(), to = to, addCorrection = new Vector3(0, 1, 0), time = time, snap = snap, storeTweener = new SharedTweener() };
	}

	static void AssertMode(bool vr)
	{
		Assert.Equal(vr, Game.Find<UiManager>("Canvas").Crosshair.activeSelf);
		Assert.Equal(vr, Game.Find<MeshRenderer>("Cross").enabled);
		// Object 0's collider is 0.8 on every side in VR and 1 by 1.5 by 1 otherwise, and
		// InventoryRoot is moved under UICamera in VR and under Canvas otherwise.
		Assert.Equal(vr ? new Vector3(0.8f, 0.8f, 0.8f) : new Vector3(1, 1.5f, 1), Game.Find<BoxCollider>("0").size);
		Assert.Equal(!vr, Game.Find<Animator>("Step1").GetBool("StepsFade"));
		Assert.Equal(vr ? "UICamera" : "Canvas", GameObject.Find("InventoryRoot").transform.parent.name);
	}

	[Theory]
	[InlineData(Mode.vrMode, Mode.normalMode)]
	[InlineData(Mode.normalMode, Mode.vrMode)]
	public void ModeListenersFollowTheStartModeAndEachChange(Mode start, Mode next)
	{
		Game.Start();
		Game.Load("Room1", start);
		AssertMode(start == Mode.vrMode);

		Game.Options.myState = next;
		// The new mode is written first, and OnClickChangeMode then makes the listening objects
		// apply it.
		Game.Options.OnClickChangeMode();

		AssertMode(next == Mode.vrMode);
	}

	[Fact]
	public void DisabledListenersNoLongerFollowTheMode()
	{
		Game.Start();
		Game.Load("Room1", Mode.vrMode);
		foreach (string name in new[] { "GameManager", "Cross", "0", "InventoryBar" })
		{
			foreach (MonoBehaviour b in GameObject.Find(name).GetComponents<MonoBehaviour>())
			{
				// With every script on the listening objects turned off, they keep their VR look
				// after the switch.
				b.enabled = false;
			}
		}

		Game.Options.myState = Mode.normalMode;
		Game.Options.OnClickChangeMode();

		AssertMode(true);
	}

	[Fact]
	public void RoomTreeRunsItsTasksInTurn()
	{
		Game.Start();
		Game.Load("Room1", Mode.vrMode);
		GameObject path = Make("GhostPath", 2);
		Scenes.Add<Animator>(path);
		GameObject mover = Make("Mover", 0, 0);
		// The check tasks come first and the action tasks after them; the asserts below confirm
		// that every action ran within one second.
		mover.AddComponent<BehaviorTree>().tasks.AddRange(new Task[]
		{
			new CheckMode { VR = true },
			new CheckRoomMode { type = Room.ChestMode1 },
			new CheckCurrentCamera { cameraManager = Game.Find<CameraManager>("GameManager"), desiredCamera = Game.Find<Camera>("UICamera") },
			new MeshRendererOnOff { gameObject = GameObject.Find("Cross"), isOn = false },
			new StepActions { _myStepOption = StepActions.StepOptions.TurnOff, step = GameObject.Find("Step0") },
			Move(GameObject.Find("Drawer"), 0.5f, false),
			new GhostGenerator { type = GhostType.Rare, path = path, chanceToDropGhost = 98, ghostSpeed = 2 },
		});

		Engine.Run(1);

		Assert.False(Game.Find<MeshRenderer>("Cross").enabled);
		Assert.True(Game.Find<Animator>("Step0").GetBool("StepsFade"));
		// The Drawer position plus the one-unit lift puts the mover at (0, 1, 5).
		Assert.Equal(new Vector3(0, 1, 5), mover.transform.position);
		Assert.NotNull(path.transform.Find("RareGhost(Clone)"));
	}

	[Theory]
	[InlineData(2, 4)]
	[InlineData(6, 6)]
	public void TheNightmareRoomPlaysItsScareOnceInView(int unlocked, int unlockedAfter)
	{
		Game.Start(("LevelsUnlocked", unlocked));
		SceneManager.LoadScene("RoomNightmare");
		// A short first run starts the scene; the attack and chainsaw sounds stay off until about
		// 0.4 seconds in.
		Engine.Run(0.06f);
		Animator show = Game.Find<Animator>("Ghost");
		NightmareAnimationActivator nightmare = Game.Find<NightmareAnimationActivator>("ScareFace");
		GameObject attack = Game.Find<NightmareGhostActivator>("GhostAttacker").ghostAttack2;
		Assert.False(attack.activeSelf || nightmare.ghostChainsawSounds.activeSelf);
		Engine.Run(0.34f);
		Assert.True(attack.activeSelf && nightmare.ghostChainsawSounds.activeSelf && Game.Find<Animator>("Scare").GetBool("GhostScare"));
		Assert.False(nightmare.backfaceCull2.activeSelf);
		Engine.Run(0.4f);
		Assert.True(nightmare.backfaceCull2.activeSelf);
		Assert.False(show.GetBool("ShowGhost"));
		Engine.Run(0.4f);
		Assert.True(show.GetBool("ShowGhost") && show.GetComponent<AudioSource>().isPlaying);
		Assert.False(nightmare.story2.activeSelf);

		// Hiding the ghost for one frame and then showing it again does not set ShowGhost again,
		// so the scare plays once.
		show.SetBool("ShowGhost", false);
		show.GetComponent<MeshRenderer>().enabled = false;
		Engine.Frame();
		show.GetComponent<MeshRenderer>().enabled = true;
		Engine.Run(1.5f);
		Assert.False(show.GetBool("ShowGhost"));
		Assert.True(nightmare.story2.activeSelf && nightmare.story2FadeOut.activeSelf);
		// LevelsUnlocked is unchanged at this point; only after four more seconds does it change,
		// from 2 to 4 while 6 stays 6, and the Loading scene becomes active.
		Assert.Equal(unlocked, PlayerPrefs.GetInt("LevelsUnlocked"));

		Engine.Run(4);
		Assert.Equal(unlockedAfter, PlayerPrefs.GetInt("LevelsUnlocked"));
		Assert.Equal("Loading", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void ScreenEffectsFadeFreeAssetsAndShowTheBestTime()
	{
		Game.Start();
		// 3725 seconds is 1 hour, 2 minutes and 5 seconds, which ShowBestTime prints as 01:02:05.
		PlayerPrefs.SetFloat("Room2", 3725);
		GameObject ui = Make("UICanvas");
		CanvasGroup group = Scenes.Add<CanvasGroup>(ui);
		Scenes.Add<FadeOutUI>(ui);
		SpriteRenderer sprite = Scenes.Add<SpriteRenderer>(Make("Fade"));
		Scenes.Add<Fader>(sprite.gameObject);
		Text best = Scenes.Add<Text>(Make("BestTime"));
		Scenes.Add<ShowBestTime>(best.gameObject).sRoom = "Room2";
		Scenes.Add<UndloadResources>(Make("Unload"));
		string log = Game.Log(() => Engine.Run(1));

		Assert.Contains("Unused assets unloaded", log);
		Assert.Equal("Best time: 01:02:05", best.text);
		// One second in, the fader's red is near 0.22 and the canvas group is half faded but still
		// interactable; by 2.1 seconds alpha is zero and interaction is off.
		Assert.InRange(sprite.color.r, 0.2f, 0.24f);
		Assert.InRange(group.alpha, 0.49f, 0.51f);
		Assert.True(group.interactable);
		Engine.Run(1.1f);
		Assert.True(group.alpha <= 0);
		Assert.False(group.interactable);
	}

	[Fact]
	public void PathFollowerWalksItsWaypointsInALoopTurningTowardEach()
	{
		GameObject walker = Make("Walker", 0, 0);
		Animator animator = Scenes.Add<Animator>(walker);
		PathFollower follower = Scenes.Add<PathFollower>(walker);
		// Waypoints are A at (0, 0, 10) and B at (10, 0, 10); after 2.2 seconds the walker is
		// heading for B with a yaw near 90 degrees, toward +x.
		follower.path = new[] { Make("A", 0, 10).transform, Make("B", 10, 10).transform };
		follower.speed = 2;

		Engine.Run(2.2f);
		Assert.Equal(2, animator.GetFloat("speed"));
		Assert.Equal(1, follower.currentPoint);
		Assert.InRange(walker.transform.eulerAngles.y, 80, 90);
		Engine.Run(0.2f);
		// After the last waypoint the index wraps back to 0, so the path repeats; by then the
		// walker is past x 7, close to B.
		Assert.Equal(0, follower.currentPoint);
		Assert.True(walker.transform.position.x > 7);
	}

	/// <summary>
	/// Each mode passes only when its own box is ticked, and Mode.none fails even with all three
	/// ticked.
	/// </summary>
	[Theory]
	[InlineData(Mode.vrMode, true, false, false, true)]
	[InlineData(Mode.vrMode, false, true, true, false)]
	[InlineData(Mode.normalMode, false, true, false, true)]
	[InlineData(Mode.normalMode, true, false, true, false)]
	[InlineData(Mode.tvMode, false, false, true, true)]
	[InlineData(Mode.tvMode, true, true, false, false)]
	[InlineData(Mode.none, true, true, true, false)]
	public void CheckModeSucceedsForTheTickedModes(Mode mode, bool vr, bool normal, bool tv, bool success)
	{
		Game.Start();
		Game.Options.myState = mode;
		Assert.Equal(success, Succeeds(new CheckMode { VR = vr, normal = normal, TV = tv }));
	}

	/// <summary>
	/// An out-of-range value such as 9 matches no room state and fails.
	/// </summary>
	[Theory]
	[InlineData(Room.ChestMode1, State.ChestMode1, true)]
	[InlineData(Room.ChestMode1, State.ChestMode2, false)]
	[InlineData(Room.ChestMode2, State.ChestMode2, true)]
	[InlineData(Room.ChestMode2, State.resumeMode, false)]
	[InlineData(Room.ChestMode3, State.ChestMode3, true)]
	[InlineData(Room.ChestMode3, State.ChestMode1, false)]
	[InlineData(Room.resume, State.resumeMode, true)]
	[InlineData(Room.resume, State.ChestMode3, false)]
	[InlineData((Room)9, State.ChestMode1, false)]
	public void CheckRoomModeSucceedsForTheChosenRoomState(Room type, State state, bool success)
	{
		Game.Start();
		Game.Options.rmState = state;
		Assert.Equal(success, Succeeds(new CheckRoomMode { type = type }));
	}

	/// <summary>
	/// Both the camera manager and a desired camera are needed; in Room1, asking for UICamera
	/// passes and asking for Main Camera fails.
	/// </summary>
	[Theory]
	[InlineData(true, "UICamera", true)]
	[InlineData(true, "Main Camera", false)]
	[InlineData(false, "UICamera", false)]
	[InlineData(true, null, false)]
	public void CheckCurrentCameraNeedsBothFieldsAndAnotherCamera(bool manager, string desired, bool success)
	{
		Game.Start();
		Game.Load("Room1");
		CheckCurrentCamera check = new CheckCurrentCamera { cameraManager = manager ? Game.Find<CameraManager>("GameManager") : null, desiredCamera = desired == null ? null : Game.Find<Camera>(desired) };
		Assert.Equal(success, Succeeds(check));
	}

	/// <summary>
	/// Succeeds only when an object is given and its renderer actually changes; a renderer already
	/// in that state, or a null object, is left as it was and the task fails.
	/// </summary>
	[Theory]
	[InlineData(true, false, true, true)]
	[InlineData(true, true, true, false)]
	[InlineData(true, false, false, false)]
	public void MeshRendererOnOffSucceedsOnlyWhenItChangesTheRenderer(bool on, bool isOn, bool withObject, bool success)
	{
		MeshRenderer renderer = Scenes.Add<MeshRenderer>(Make("Lamp"));
		renderer.enabled = on;
		Assert.Equal(success, Succeeds(new MeshRendererOnOff { gameObject = withObject ? renderer.gameObject : null, isOn = isOn }));
		Assert.Equal(success ? isOn : on, renderer.enabled);
	}

	/// <summary>
	/// In VR, TurnOn leaves Step0 unfaded and Step1 faded, while TurnOff fades Step0 and unfades
	/// Step1; normal mode leaves both faded but still succeeds, and an unknown option fails.
	/// </summary>
	[Theory]
	[InlineData(Mode.vrMode, StepActions.StepOptions.TurnOn, false, true, true)]
	[InlineData(Mode.vrMode, StepActions.StepOptions.TurnOff, true, false, true)]
	[InlineData(Mode.normalMode, StepActions.StepOptions.TurnOff, true, true, true)]
	[InlineData(Mode.vrMode, (StepActions.StepOptions)5, true, true, false)]
	public void StepActionsChangeStepsOnlyInVr(Mode mode, StepActions.StepOptions option, bool fade0, bool fade1, bool success)
	{
		Game.Start();
		Game.Load("Room1");
		Game.Options.myState = mode;
		Assert.Equal(success, Succeeds(new StepActions { _myStepOption = option, step = GameObject.Find("Step0") }));
		Assert.Equal(fade0, Game.Find<Animator>("Step0").GetBool("StepsFade"));
		Assert.Equal(fade1, Game.Find<Animator>("Step1").GetBool("StepsFade"));
	}

	/// <summary>
	/// At 0.3 seconds of a one-second tween, the mover is 0.3 of the way to (3, 1, 0), that is
	/// (0.9, 0.3); with snapping that becomes (1, 0).
	/// </summary>
	[Theory]
	[InlineData(false, 0.9f, 0.3f)]
	[InlineData(true, 1, 0)]
	public void DOMoveToObjectTweensToTheObjectPlusTheCorrection(bool snap, float x, float y)
	{
		GameObject mover = Make("Mover", 0, 0);
		DOMoveToObject move = Move(Make("To", 3, 0), 1, snap);
		move.gameObject = mover;
		// The first update of a running tween is not Success; after 1.02 seconds the mover is on
		// the target and the next update succeeds.
		Assert.False(Succeeds(move));
		Engine.Run(0.3f);
		Assert.Equal(x, mover.transform.position.x, 3);
		Assert.Equal(y, mover.transform.position.y, 3);
		Engine.Run(0.72f);
		Assert.Equal(new Vector3(3, 1, 0), mover.transform.position);
		Assert.Equal(TaskStatus.Success, move.OnUpdate());
	}

	/// <summary>
	/// The task succeeds in every case and sets the path animator's speed; a chance of 98 drops a
	/// ghost of the given type under the path, while a chance of 0, or ghost hunting turned off,
	/// drops none.
	/// </summary>
	[Theory]
	[InlineData(GhostType.Rare, 98, true, true)]
	[InlineData(GhostType.Common, 98, true, true)]
	[InlineData(GhostType.Uncommon, 98, true, true)]
	[InlineData(GhostType.Rare, 0, true, false)]
	[InlineData(GhostType.Uncommon, 98, false, false)]
	public void GhostGeneratorDropsAGhostOfItsRarityWhenItsRollIsAtMostTheChance(GhostType type, int chance, bool hunting, bool drop)
	{
		Game.Start();
		Game.Options.ghostBustersEnable = hunting;
		GameObject path = Make("Path", 1);
		Animator animator = Scenes.Add<Animator>(path);
		Assert.True(Succeeds(new GhostGenerator { type = type, path = path, chanceToDropGhost = chance, ghostSpeed = 3 }));
		Assert.Equal(3, animator.speed);
		Assert.Equal(drop, animator.GetBool("run"));
		Assert.Equal(drop, path.transform.Find(type + "Ghost(Clone)") != null);
	}
}
