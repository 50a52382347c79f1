/*
 * Checks Room1's inventory and the UI tasks run from behaviour trees. Room loads the room and
 * returns its InventoryHolder. Slots are read through the EgoInv images of the inventory bar and
 * items through their names. Single tasks run by wrapping them in an interactive object with Play.
 * Engine.Run advances time so each test can check a state just before and just after a task's
 * timed step. Several tasks are enabled twice to show that they reset between runs.
 */
using System;
using System.Globalization;
using System.Linq;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.EGO;
using EGO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Writer = BehaviorDesigner.Runtime.Tasks.EGO.TextWriter;

public class InventoryTests
{
	/// <summary>
	/// The tests rely on Room1 holding Key, Rope and Coin in slots 0 to 2.
	/// </summary>
	static InventoryHolder Room(GameOptions.gameState mode = GameOptions.gameState.normalMode)
	{
		Game.Start();
		Game.Load("Room1", mode);
		return UnityEngine.Object.FindObjectOfType<InventoryHolder>();
	}

	static Image Slot(int i) => GameObject.Find("InventoryBar").transform.Find("EgoInv" + i).GetComponent<Image>();

	static string Names(InventoryHolder holder) => string.Join(",", holder.GetInventoryList().Select(i => i.name));

	/// <summary>
	/// Scenes.Interactive wraps the task on a new object, and its onInteractBT tree is enabled at
	/// once. The tree is returned so a test can enable it again.
	/// </summary>
	static BehaviorTree Play(Task task)
	{
		BehaviorTree tree = Scenes.Interactive(Scenes.Make("Thing"), task).onInteractBT;
		tree.EnableBehavior();
		return tree;
	}

	/// <summary>
	/// Builds a new SharedGameObject on each use, holding the room's Coin.
	/// </summary>
	static SharedGameObject Coin => new SharedGameObject { Value = GameObject.Find("Coin") };

	[Fact]
	public void TwoSlotsCraftIntoTheSelectedSlot()
	{
		InventoryHolder holder = Room();
		// Slot 0 then slot 1 crafts Key with Rope into KeyOnRope in slot 0, leaving Coin after it.
		holder.ToggleSelectItem(0);
		holder.ToggleSelectItem(1);

		Assert.Equal("KeyOnRope,Coin", Names(holder));
		Assert.Equal("KeyOnRope_Icon", Slot(0).sprite.name);
	}

	[Theory]
	[InlineData("de-DE", "Inventar")]
	[InlineData("pt-BR", "Inventário")]
	[InlineData("es-ES", "Inventario")]
	[InlineData("fr-FR", "Inventaire")]
	[InlineData("it-IT", "Inventario")]
	[InlineData("en-GB", "Inventory")]
	[InlineData("ja-JP", "Inventory")]
	public void TextsFollowTheSystemLanguage(string culture, string label)
	{
		// Only Game.Start runs under the test culture, so the language must be fixed during
		// start-up; the room loads after the culture is restored. Japanese falls back to English.
		CultureInfo before = CultureInfo.CurrentUICulture;
		try
		{
			CultureInfo.CurrentUICulture = new CultureInfo(culture);
			Game.Start();
		}
		finally
		{
			CultureInfo.CurrentUICulture = before;
		}
		Game.Load("Room1");

		Assert.Equal(label, Game.Find<Text>("InventoryLabel").text);
	}

	/// <summary>
	/// A second toggle of slot 0 clears the selection, while 3 or -1 leave Key selected. Slot 0
	/// shows Key_Selected only while Key is selected, and no message may appear.
	/// </summary>
	[Theory]
	[InlineData(new[] { 0, 0 }, null)]
	[InlineData(new[] { 0, 3 }, "Key")]
	[InlineData(new[] { 0, -1 }, "Key")]
	[InlineData(new[] { 2 }, "Coin")]
	public void TogglingASlotSelectsOrClearsIt(int[] slots, string selected)
	{
		InventoryHolder holder = Room();
		foreach (int slot in slots)
		{
			holder.ToggleSelectItem(slot);
		}
		Assert.Equal(selected, holder.GetSelected()?.name);
		Assert.Equal(selected == "Key" ? "Key_Selected" : "Key_Icon", Slot(0).sprite.name);
		Assert.Equal("", Game.Find<Text>("DialogText").text);
	}

	/// <summary>
	/// With the recipe, Coin and Rope become KeyOnRope. Without it, all three stay and the message
	/// shows until somewhere between 0.9 and 1.1 seconds.
	/// </summary>
	[Theory]
	[InlineData(true, "Key,KeyOnRope", "")]
	[InlineData(false, "Key,Rope,Coin", "Can't be combined.")]
	public void SecondRecipeCraftsElseAMessageShowsASecond(bool recipe, string items, string message)
	{
		InventoryHolder holder = Room();
		InventoryItem coin = Game.Find<InventoryItem>("Coin");
		coin.canCraftWithSecond = recipe;
		coin.craftWithSecond = Game.Find<InventoryItem>("Rope");
		coin.craftResultSecond = Game.Find<InventoryItem>("KeyOnRope");
		Text dialog = Game.Find<Text>("DialogText");
		holder.ToggleSelectItem(2);
		holder.ToggleSelectItem(1);
		Engine.Run(0.9f);
		Assert.Equal(items, Names(holder));
		Assert.Null(holder.GetSelected());
		Assert.Equal(message, dialog.text);
		Engine.Run(0.2f);
		Assert.Equal("", dialog.text);
	}

	[Fact]
	public void HiddenItemsKeepTheirSlotEmpty()
	{
		InventoryHolder holder = Room();
		// The hidden rope leaves slot 1 inactive, while Coin keeps slot 2, so slots do not close
		// up.
		Game.Find<InventoryItem>("Rope").showInUI = false;
		holder.ToggleSelectItem(2);
		Assert.False(Slot(1).gameObject.activeSelf);
		Assert.Equal("Coin_Selected", Slot(2).sprite.name);
	}

	[Fact]
	public void InVrTheSelectedItemBecomesTheCrosshair()
	{
		InventoryHolder holder = Room(GameOptions.gameState.vrMode);
		// In VR the selected item becomes the crosshair sprite, and deselecting restores Dot.
		Image crosshair = Game.Find<UiManager>("Canvas").Crosshair.GetComponent<Image>();
		holder.ToggleSelectItem(0);
		Assert.Equal("Key_Icon", crosshair.sprite.name);
		Assert.Equal("Key_Selected", Slot(0).sprite.name);
		holder.ToggleSelectItem(0);
		Assert.Equal("Dot", crosshair.sprite.name);
	}

	[Fact]
	public void FlatBarSlidesOpenAndClosed()
	{
		Room();
		TrackGUI bar = Game.Find<TrackGUI>("InventoryBar");
		Image button = Game.Find<Image>("OpenCloseInventory");
		// The arrow sprites are set here so the button's sprite name can be compared after each
		// slide.
		Game.Find<Image>("arrow_up").sprite = Resources.Load<Sprite>("up");
		Game.Find<Image>("arrow_down").sprite = Resources.Load<Sprite>("down");
		Assert.Same(GameObject.Find("Canvas").transform, bar.transform.parent.parent.parent);
		bar.OpenCloseInventory(true);
		Engine.Run(2);
		// Opening slides the bar to y -300 and shows the down arrow; closing returns it to -420
		// with the up arrow, each within two seconds.
		Assert.Equal(-300, bar.transform.localPosition.y, 0);
		Assert.Equal("down", button.sprite.name);
		bar.OpenCloseInventory(false);
		Engine.Run(2);
		Assert.Equal(-420, bar.transform.localPosition.y, 0);
		Assert.Equal("up", button.sprite.name);
	}

	/// <summary>
	/// A pitch of 60 looks down and shows the bar; 20 and 300 (looking up) do not. An open bar
	/// shows at any pitch.
	/// </summary>
	[Theory]
	[InlineData(60, false, true)]
	[InlineData(20, false, false)]
	[InlineData(300, false, false)]
	[InlineData(0, true, true)]
	public void VrBarRidesTheUiCameraAndShowsWhenLookingDownOrOpen(float pitch, bool open, bool shown)
	{
		Room();
		TrackGUI bar = Game.Find<TrackGUI>("InventoryBar");
		Transform root = bar.transform.parent.parent, uiCamera = GameObject.Find("UICamera").transform;
		Game.Options.myState = GameOptions.gameState.vrMode;
		// After the mode change, the bar's root hangs on UICamera, its canvas renders in world
		// space, and the open/close button is gone.
		Game.Options.OnClickChangeMode();
		Assert.Same(uiCamera, root.parent);
		Assert.Equal(RenderMode.WorldSpace, bar.transform.parent.GetComponent<Canvas>().renderMode);
		Assert.Null(GameObject.Find("OpenCloseInventory"));

		GameObject.Find("Main Camera").transform.rotation = Quaternion.Euler(pitch, 0, 0);
		bar.isInventoryOpen = open;
		Engine.Run(2);
		// Shown, the root moves back under Canvas with the bar at y -350; hidden, it stays on the
		// UI camera at -1000.
		Assert.Same(shown ? GameObject.Find("Canvas").transform : uiCamera, root.parent);
		Assert.Equal(shown ? -350 : -1000, bar.transform.localPosition.y, 0);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void DialogShowsHidesTheMeshClearsAndReports(bool skinned)
	{
		Room();
		GameObject drawer = GameObject.Find("Drawer");
		MeshRenderer mesh = drawer.AddComponent<MeshRenderer>();
		SkinnedMeshRenderer skin = drawer.AddComponent<SkinnedMeshRenderer>();
		BehaviorTree tree = drawer.GetComponent<BehaviorTree>();
		// The drawer's first task is its DialogUpdate, and the two flags choose which renderer it
		// disables.
		DialogUpdate dialog = (DialogUpdate)tree.tasks[0];
		dialog.wantMeshDisable = !skinned;
		dialog.wantSkinnetMeshDisable = skinned;
		Text text = Game.Find<Text>("DialogText");
		string log = Game.Log(() =>
		{
			// Two runs check that the tree can be enabled again. The text holds until just before
			// 2 seconds, then clears with the tree disabled by 2.1.
			for (int run = 0; run < 2; run++)
			{
				tree.EnableBehavior();
				Engine.Run(1.9f);
				Assert.Equal("It's locked.", text.text);
				Engine.Run(0.2f);
				Assert.Equal("", text.text);
				Assert.False(tree.enabled);
			}
		});
		Assert.Equal(skinned, mesh.enabled);
		Assert.Equal(!skinned, skin.enabled);
		// Split gives one more part than there are matches, so Length - 1 counts the two reports.
		Assert.Equal(2, log.Split("design event: Room1:It's locked.:Selectable").Length - 1);
	}

	[Fact]
	public void ADialogWithNoTextBoxStillEndsAndReports()
	{
		Room();
		// With the dialog text no longer found by name, the tree must still finish and report.
		GameObject.Find("DialogText").name = "Elsewhere";
		BehaviorTree tree = GameObject.Find("Drawer").GetComponent<BehaviorTree>();
		string log = Game.Log(() =>
		{
			tree.EnableBehavior();
			Engine.Run(2.1f);
		});
		Assert.False(tree.enabled);
		Assert.Contains("design event: Room1:It's locked.:Selectable", log);
	}

	[Fact]
	public void WriterTypesBlocksModeChangesThenHides()
	{
		Room();
		Text text = Game.Find<Text>("NumberAnimationText");
		GameObject box = GameObject.Find("NumberAnimationImage");
		// After 0.06 seconds two characters show, with the typing sound playing and mode changes
		// blocked.
		Play(new Writer { fullText = "4711", delay = 0.5f });
		Engine.Run(0.06f);
		Assert.Equal("47", text.text);
		Assert.True(box.GetComponent<AudioSource>().isPlaying && Game.Options.disableChangeMode);
		// The box stays at y 0 until about 1.66 seconds, then moves to 1500 with the lock released
		// and the sound stopped by 1.86.
		Engine.Run(1.6f);
		Assert.Equal(0, box.transform.localPosition.y);
		Engine.Run(0.2f);
		Assert.Equal(1500, box.transform.localPosition.y);
		Assert.False(Game.Options.disableChangeMode || box.GetComponent<AudioSource>().isPlaying);
	}

	[Theory]
	[InlineData(GameOptions.gameState.vrMode, true, true)]
	[InlineData(GameOptions.gameState.vrMode, false, false)]
	[InlineData(GameOptions.gameState.normalMode, true, false)]
	public void PickSlidesTheIconThenShowsTheVrHint(GameOptions.gameState mode, bool hint, bool shown)
	{
		Room(mode);
		TrackGUI bar = Game.Find<TrackGUI>("InventoryBar");
		Transform icon = GameObject.Find("PickAnimationImage").transform;
		BehaviorTree tree = Play(new PickAnimation { inventoryItem = Coin, HintForInventory = hint });
		for (int run = 0; run < 2; run++)
		{
			tree.EnableBehavior();
			Engine.Run(1.9f);
			Assert.Equal("Coin_Icon", icon.GetComponent<Image>().sprite.name);
			// Just before 2 seconds the icon is at x 80 with the bar open and modes locked; by 2.1
			// it sits at y 500 with both released.
			Assert.Equal(80, icon.localPosition.x, 0);
			Assert.True(bar.isInventoryOpen && Game.Options.disableChangeMode);
			Engine.Run(0.2f);
			Assert.Equal(500, icon.localPosition.y);
			Assert.False(bar.isInventoryOpen || Game.Options.disableChangeMode);
		}
		// The look-down hint appears only in VR with HintForInventory set.
		Assert.Equal(shown, bar.LookDownForInventory.activeSelf);
	}

	[Fact]
	public void SpecialPickHoldsPlayForItsTime()
	{
		Room();
		Animator animator = Game.Find<Animator>("PickSpecialAnimation");
		BehaviorTree tree = Play(new PickSpecialAnimation { inventoryItem = Coin });
		for (int run = 0; run < 2; run++)
		{
			tree.EnableBehavior();
			Engine.Run(0.9f);
			// play stays set through 0.9 seconds and is cleared by 1.1, on both runs.
			Assert.True(animator.GetBool("play"));
			Assert.Equal("Coin_Icon", Game.Find<Image>("PickSpecialImage").sprite.name);
			Engine.Run(0.2f);
			Assert.False(animator.GetBool("play"));
		}
	}
}
