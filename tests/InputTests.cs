/*
 * Checks how touches, clicks, keys and gaze in Room2 reach the objects' interaction trees and the
 * camera. Each test builds the room through Room, which sets the gaze option before the room
 * loads. It then feeds input with Input.Touch, Input.Click or Input.PressKey, advances frames, and
 * checks the Drawer's busy state and tree, the gaze loading bar or the camera angles.
 */
using System.Collections;
using BehaviorDesigner.Runtime;
using EGO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class InputTests
{
	/// <summary>
	/// Looked up by name on every use, so it is null once the drawer object is inactive, which one
	/// test relies on.
	/// </summary>
	static ObjectInteraction Drawer => Game.Find<ObjectInteraction>("Drawer");

	/// <summary>
	/// Counts interactions instead of running a tree, so an object hit by both casts would show 2
	/// if tapped twice.
	/// </summary>
	class Counted : ObjectInteraction
	{
		public int interactions;

		protected override IEnumerator OnInteract(GameObject source, Vector3 hitPos)
		{
			interactions++;
			yield return null;
		}
	}

	/// <summary>
	/// Null when no loading bar clone exists under Canvas.
	/// </summary>
	static GameObject Loading => GameObject.Find("Canvas").transform.Find("Loading(Clone)")?.gameObject;

	static void Room(GameOptions.gameState mode, bool gaze = true)
	{
		Game.Start();
		// Set before Game.Load so the room starts with gaze already on or off.
		Game.Options.isGazeOn = gaze;
		Game.Load("Room2", mode);
	}

	/// <summary>
	/// Each phase gets its own frame, so the input code sees Began, then each Moved, in order.
	/// </summary>
	static void Touch(Vector2 from, params Vector2[] moves)
	{
		Input.Touch(from, TouchPhase.Began);
		Engine.Frame();
		foreach (Vector2 to in moves)
		{
			Input.Touch(to, TouchPhase.Moved);
			Engine.Frame();
		}
	}

	static void Release(Vector2 at)
	{
		Input.Touch(at, TouchPhase.Ended);
		Engine.Frame();
	}

	[Fact]
	public void ATapRunsTheTreeOfTheObjectAndStaysBusyUntilItEnds()
	{
		Room(GameOptions.gameState.normalMode);

		Touch(new Vector2(960, 540));
		Release(new Vector2(960, 540));
		// The extra frame lets the drawer's tree start before the checks.
		Engine.Frame();

		Assert.True(Drawer.IsBusy());
		Assert.True(Drawer.onInteractBT.isActiveAndEnabled);
		Assert.Equal("It's locked.", Game.Find<Text>("DialogText").text);
		// 2.1 seconds covers the tree's dialog, after which both the tree and the busy state must
		// be off.
		Engine.Run(2.1f);
		Assert.False(Drawer.onInteractBT.isActiveAndEnabled);
		Assert.False(Drawer.IsBusy());
	}

	[Fact]
	public void ATapInteractsOnceWithAnObjectThatBothCastsHit()
	{
		Room(GameOptions.gameState.normalMode);
		// The object sits on layer 8 and the camera mask is set to that layer, so the screen ray
		// and the camera-layer cast can both hit the same collider.
		GameObject thing = Scenes.Make("Thing");
		thing.transform.position = new Vector3(2, 2, 5);
		thing.layer = 8;
		thing.AddComponent<BoxCollider>();
		Counted counted = thing.AddComponent<Counted>();
		Game.Find<InputManager>("GameManager").cameraLayerMask = new LayerMask { value = 1 << 8 };

		Touch(new Vector2(1334, 914));
		Release(new Vector2(1334, 914));

		Assert.Equal(1, counted.interactions);
	}

	/// <summary>
	/// An end at 19 px still taps, while 20 px on either axis, in either direction, does not, so
	/// the limit is strictly below 20.
	/// </summary>
	[Theory]
	[InlineData(19, -19, true)]
	[InlineData(20, 0, false)]
	[InlineData(-20, 0, false)]
	[InlineData(0, 20, false)]
	[InlineData(0, -20, false)]
	public void ATouchTapsOnlyWhenItEndsWithin20PixelsOnEachAxis(float dx, float dy, bool tapped)
	{
		Room(GameOptions.gameState.normalMode);

		Touch(new Vector2(960, 540));
		Release(new Vector2(960 + dx, 540 + dy));

		Assert.Equal(tapped, Drawer.IsBusy());
	}

	[Theory]
	[InlineData(GameOptions.gameState.vrMode, true)]
	[InlineData(GameOptions.gameState.normalMode, false)]
	public void AClickTapsThroughTheCrosshairInVrModeOnly(GameOptions.gameState mode, bool tapped)
	{
		// Gaze is off, so only the click can tap, and in flat mode it must not.
		Room(mode, false);

		Input.Click();
		Engine.Frame();

		Assert.Equal(tapped, Drawer.IsBusy());
	}

	[Fact]
	public void TheGazeLoadingBarFillsAtItsSpeedThenTapsOnceAndGoes()
	{
		Room(GameOptions.gameState.vrMode);

		// One second after loading, the bar is just under half full; another 1.1 seconds completes
		// it and taps the drawer.
		Assert.InRange(Loading.GetComponent<PickLoading>().LoadingBar.GetComponent<Image>().fillAmount, 0.45f, 0.5f);
		Assert.False(Drawer.IsBusy());
		Engine.Run(1.1f);
		Assert.True(Drawer.IsBusy());
		Assert.Null(Loading);
		// The bar must not return on the busy drawer during the next 1.5 seconds.
		Engine.Run(1.5f);
		Assert.Null(Loading);
	}

	/// <summary>
	/// The bar survives on a Selectable tag, or on a Camera tag whose layer is in the mask. An
	/// Untagged or inactive drawer loses it.
	/// </summary>
	[Theory]
	[InlineData("Selectable", 0, 0, true)]
	[InlineData("Camera", 8, 1 << 8, true)]
	[InlineData("Camera", 8, 1 << 9, false)]
	[InlineData("Untagged", 0, 0, false)]
	[InlineData(null, 0, 0, false)]
	public void TheGazeKeepsOneLoadingBarOnSelectableOrCameraObjectsOnly(string tag, int layer, int mask, bool loading)
	{
		Room(GameOptions.gameState.vrMode);
		GameObject drawer = Drawer.gameObject;
		GameObject first = Loading;

		// A null tag keeps the drawer's tag but deactivates the object instead.
		drawer.tag = tag ?? drawer.tag;
		drawer.layer = layer;
		drawer.SetActive(tag != null);
		Game.Find<InputManager>("GameManager").cameraLayerMask = new LayerMask { value = mask };
		Engine.Run(0.1f);

		// Requires the same bar instance to survive, not a new one spawned in its place.
		Assert.Equal(loading, first && Loading == first);
		// Drawer is null when deactivated, and the && stops IsBusy from being called on it; in 0.1
		// seconds no tap may happen in any row.
		Assert.False(Drawer && Drawer.IsBusy());
	}

	[Theory]
	[InlineData(GameOptions.gameState.normalMode)]
	[InlineData(GameOptions.gameState.vrMode)]
	public void AHintAndGhostObjectUnderTheCrosshairReactsWithoutATap(GameOptions.gameState mode)
	{
		Room(mode);

		// A Hint&Ghost tag reacts within a frame in both modes, without a gaze bar.
		Drawer.gameObject.tag = "Hint&Ghost";
		Engine.Frame();

		Assert.True(Drawer.IsBusy());
		Assert.Null(Loading);
	}

	[Theory]
	[InlineData(false, "Dot")]
	[InlineData(true, "Key_Icon")]
	public void TheCrosshairShowsTheDotUnlessAnItemIsSelected(bool selected, string sprite)
	{
		Room(GameOptions.gameState.vrMode, false);
		Image crosshair = Game.Find<Image>("Crosshair");
		// The crosshair starts on the key icon, so the no-selection row proves it is reset to Dot.
		crosshair.sprite = Resources.Load<Sprite>("Key_Icon");
		Game.Find<UiManager>("Canvas").isInventoryItemSelected = selected;

		Engine.Frame();

		Assert.Equal(sprite, crosshair.sprite.name);
	}

	/// <summary>
	/// Escape leaves for MenuVR in both modes and resets to normal mode, unless mode changes are
	/// disabled, the game is paused or the camera is switching.
	/// </summary>
	[Theory]
	[InlineData(GameOptions.gameState.normalMode, "", "MenuVR", GameOptions.gameState.normalMode)]
	[InlineData(GameOptions.gameState.vrMode, "", "MenuVR", GameOptions.gameState.normalMode)]
	[InlineData(GameOptions.gameState.normalMode, "disableChangeMode", "Room2", GameOptions.gameState.normalMode)]
	[InlineData(GameOptions.gameState.vrMode, "disableChangeMode", "Room2", GameOptions.gameState.vrMode)]
	[InlineData(GameOptions.gameState.normalMode, "isPaused", "Room2", GameOptions.gameState.normalMode)]
	[InlineData(GameOptions.gameState.vrMode, "isSwitching", "Room2", GameOptions.gameState.vrMode)]
	public void EscapeLeavesForTheRoomMenuInFlatModeUnlessBlocked(GameOptions.gameState mode, string block, string scene, GameOptions.gameState after)
	{
		Room(mode, false);
		Game.Options.disableChangeMode = block == "disableChangeMode";
		Game.Options.isPaused = block == "isPaused";
		Game.Find<CameraManager>("GameManager").isSwitching = block == "isSwitching";

		Input.PressKey(KeyCode.Escape);
		Engine.Frame();

		Assert.Equal(scene, SceneManager.GetActiveScene().name);
		Assert.Equal(after, Game.Options.myState);
	}

	/// <summary>
	/// Dragging across half the width turns the yaw to 270. Top to centre pitches 45, but top to
	/// bottom reaches only 80, not 90. While switching nothing turns.
	/// </summary>
	[Theory]
	[InlineData(0, 540, 960, 540, false, 0, 270)]
	[InlineData(960, 0, 960, 540, false, 45, 0)]
	[InlineData(960, 0, 960, 1080, false, 80, 0)]
	[InlineData(0, 540, 960, 540, true, 0, 0)]
	public void ADragTurnsTheViewByTheScreenItCrosses(float x, float y, float x2, float y2, bool switching, float pitch, float yaw)
	{
		Room(GameOptions.gameState.normalMode);
		Game.Find<CameraManager>("GameManager").isSwitching = switching;
		Transform camera = Camera.main.transform;

		// The drag passes through its midpoint, giving two Moved frames.
		Touch(new Vector2(x, y), new Vector2((x + x2) / 2, (y + y2) / 2), new Vector2(x2, y2));

		Assert.Equal(pitch, camera.eulerAngles.x, 1);
		Assert.Equal(yaw, camera.eulerAngles.y, 1);
	}

	[Fact]
	public void StopInteractionStopsTheTreeAndEndsTheBusyState()
	{
		Room(GameOptions.gameState.normalMode);
		Drawer.Interact(null, Vector3.zero);
		Engine.Frame();

		// Checked with no frame in between, so StopInteraction must end the busy state and the
		// tree at once.
		Drawer.StopInteraction();

		Assert.False(Drawer.IsBusy());
		Assert.False(Drawer.onInteractBT.isActiveAndEnabled);
	}
}
