// The engine's part: builds each scene of the game from the components in src/, as the engine does from saved scene data.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks.Basic;
using BehaviorDesigner.Runtime.Tasks.EGO;
using BehaviorDesigner.Runtime.Tasks.Unity.UnityGameObject;
using EGO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Each builder runs when its scene name is loaded and creates fresh objects. Every MonoBehaviour
/// made through Add is also appended to Behaviours, which Program.Click searches for a button's
/// method. Nothing in this class removes entries, so the list keeps components of scenes already
/// left, and Click skips those with its b &amp;&amp; check.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The same eleven names that Register passes to Engine.AddScene, in the same order.
	/// </summary>
	public static readonly string[] Names = { "MainMenu", "Loading", "MenuVR", "Room1", "Room2", "Room3", "Room4", "Room5", "Room6", "RoomNightmare", "GhostMenu" };

	/// <summary>The behaviours the scenes hold, so the host can find the one that has a button's method.</summary>
	public static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();

	public static void Register()
	{
		Engine.AddScene("MainMenu", MainMenu);
		Engine.AddScene("Loading", () => { });
		Engine.AddScene("MenuVR", MenuVR);
		for (int n = 1; n <= 6; n++)
		{
			// The for loop has one variable n shared by all iterations. A lambda capturing n would
			// see its value after the loop, 7, in all six rooms. Copying it into room gives Room1
			// the value 1, Room2 the value 2, and so on.
			int room = n;
			Engine.AddScene("Room" + n, () => Room(room));
		}
		// Room number 0 takes the else branch of Room, which builds the scare, ghost attacker and
		// ghost instead of the three found objects.
		Engine.AddScene("RoomNightmare", () => Room(0));
		Engine.AddScene("GhostMenu", GhostMenu);
		// Runs once at registration, not per scene, so the Resources entries exist before any
		// scene builder loads them.
		Assets();
	}

	/// <summary>
	/// The tag is set first, then the parent, then the active flag. With parent null the object
	/// sits at the root, where GameObject.Find can reach it while it is active. Passing active
	/// false creates the object and then deactivates it.
	/// </summary>
	public static GameObject Make(string name, Transform parent = null, bool active = true, string tag = "Untagged")
	{
		GameObject go = new GameObject(name) { tag = tag };
		go.transform.parent = parent;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Components attached with go.AddComponent directly elsewhere in this class, such as the
	/// BehaviorTree components, bypass this method and never join Behaviours.
	/// </summary>
	public static T Add<T>(GameObject go) where T : Component, new()
	{
		T c = go.AddComponent<T>();
		if (c is MonoBehaviour b)
		{
			Behaviours.Add(b);
		}
		return c;
	}

	/// <summary>Sets a serialized private field, as the engine does from scene data.</summary>
	public static void Set(object target, string field, object value)
	{
		// GetField returns null for a name the type lacks, so a misspelt field ends in a
		// NullReferenceException rather than being skipped.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	static TextAsset Text(string language)
	{
		// English resolves to Texts/English.json under the program's base directory.
		// File.ReadAllText throws if the file is missing, which stops the MainMenu builder partway
		// through.
		return new TextAsset(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Texts", language + ".json")));
	}

	static void MainMenu()
	{
		GameObject managers = Make("Managers");
		Add<GameOptions>(managers).ghostBustersEnable = true;
		SaveProgress save = Add<SaveProgress>(managers);
		// Each room counts three objects, matching the three found objects that Room builds for
		// rooms 1 to 6.
		save.allObjectsInRoom1 = save.allObjectsInRoom2 = save.allObjectsInRoom3 = 3;
		save.allObjectsInRoom4 = save.allObjectsInRoom5 = save.allObjectsInRoom6 = 3;
		TextInitialization texts = Add<TextInitialization>(managers);
		texts.EnglishText = Text("English");
		texts.GermanText = Text("German");
		texts.PortugalText = Text("Portuguese");
		texts.SpanishText = Text("Spanish");
		texts.FrenchText = Text("French");
		texts.ItalianText = Text("Italian");
		Add<AdMobManager>(managers).androidID = "ca-app-pub-0000000000000000/0000000000";
		Add<ImmersvManager>(managers);

		GameObject canvas = Make("Canvas");
		MainMenuButtons menu = Add<MainMenuButtons>(canvas);
		// Objects passed active false start hidden. The rest are visible when the menu opens.
		menu.loadingCircle = Make("LoadingCircle", canvas.transform, false);
		menu.settings = Make("Settings", canvas.transform, false);
		menu.mainMenuImage = Make("MainMenuImage", canvas.transform);
		menu.soundOffImage = Make("SoundOffImage", canvas.transform);
		menu.lookDisableImage = Make("LookDisableImage", canvas.transform);
		menu.GhostLevelsLocker = Make("GhostLevelsLocker", canvas.transform);
		Add<Animator>(menu.GhostLevelsLocker);
		Add<AudioSource>(menu.GhostLevelsLocker);
		menu.ghostMode = Make("GhostMode", canvas.transform, false);
		menu.blockAllGameInput = Make("BlockAllGameInput", canvas.transform, false);
		GameObject version = Make("BuildVersion", canvas.transform);
		Add<Text>(version);
		Add<BuildVersion>(version);
	}

	static void MenuVR()
	{
		GameObject canvas = Make("Canvas");
		MenuVrButtons menu = Add<MenuVrButtons>(canvas);
		menu.LoadingCircle = Make("LoadingCircle", canvas.transform, false);
		menu.VRInstruction = Make("VRInstruction", canvas.transform, false);
		menu.ChoosePanel = Make("ChoosePanel", canvas.transform);
		menu.MissingGyro = Make("MissingGyro", canvas.transform);
		menu.ChooseModeOption = Make("ChooseModeOption", canvas.transform, false);
		menu.ChooseContinueOption = Make("ChooseContinueOption", canvas.transform, false);
		menu.vrLevelsDelay = 2;
		menu.nightmareLevelsDelay = 2;
		menu.ambientSound = Add<AudioSource>(Make("AmbientSound"));
		// Seven children named 1 to 7 carry the LockedLevels tag. No field keeps them, so they can
		// be reached only by that tag or by their names.
		for (int i = 1; i <= 7; i++)
		{
			Make(i.ToString(), canvas.transform, true, "LockedLevels");
		}
	}

	static void GhostMenu()
	{
		Add<AudioSource>(Make("AmbientSound"));
		// Five root objects, Room2 to Room6; there is no Room1 here.
		for (int i = 2; i <= 6; i++)
		{
			Add<Animator>(Make("Room" + i));
		}
		GameObject canvas = Make("Canvas");
		GhostMenuButtons menu = Add<GhostMenuButtons>(canvas);
		menu.MissingGyro = Make("MissingGyro", canvas.transform, false);
		menu.loadingCircle = Make("LoadingCircle", canvas.transform, false);
		menu.ChooseModeOption = Make("ChooseModeOption", canvas.transform, false);
		menu.startGameButton = Make("StartGameButton", canvas.transform);
		menu.select1 = Make("Select1", canvas.transform, false);
		menu.select2 = Make("Select2", canvas.transform, false);
		menu.VRInstruction = Make("VRInstruction", canvas.transform, false);
		menu.blockAllInput = Make("BlockAllInput", canvas.transform);
		menu.lock1 = Make("Lock1", canvas.transform);
		menu.lock2 = Make("Lock2", canvas.transform);
		GameObject[] timers = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			// Names run from Timer1 to Timer5 because of i + 1. The array exists only to copy the
			// five objects into the five separate fields below.
			timers[i] = Make("Timer" + (i + 1), canvas.transform);
			Add<Text>(timers[i]);
		}
		menu.timer1 = timers[0];
		menu.timer2 = timers[1];
		menu.timer3 = timers[2];
		menu.timer4 = timers[3];
		menu.timer5 = timers[4];
		menu.FadingParticleSystem = Add<ParticleSystem>(Make("FadingParticles"));
		menu.buttonAudioSource = Add<AudioSource>(Make("ButtonSound"));
		menu.vrLevelsDelay = 2;
	}

	/// <summary>One builder for the six rooms and the nightmare room (room 0): the same UI, cameras and managers, a drawer to look at, a box that gives the coin and types its number, and three found objects in rooms 1 to 6, each hidden on resume once saved; the nightmare room holds its scare, ghost attacker and ghost instead.</summary>
	static void Room(int room)
	{
		// The MainCamera tag makes this the camera that Camera.main returns.
		GameObject mainCamera = Make("Main Camera", null, true, "MainCamera");
		Camera camera = Add<Camera>(mainCamera);
		Add<CameraRotation>(mainCamera);
		GameObject cross = Make("Cross", mainCamera.transform);
		// A local position, so the cross stays 2 units in front of the camera as it turns.
		cross.transform.localPosition = new Vector3(0, 0, 2);
		Add<MeshRenderer>(cross);
		Add<CrossController>(cross);
		Camera uiCamera = Add<Camera>(Make("UICamera"));

		GameObject canvas = Make("Canvas");
		UiManager ui = Add<UiManager>(canvas);
		Add<Text>(Make("DialogText", canvas.transform));
		foreach (string name in new[] { "OpenCloseInventory", "arrow_up", "arrow_down", "PickAnimationImage", "PickSpecialImage", "Crosshair", "Dot" })
		{
			Add<Image>(Make(name, canvas.transform));
		}
		Add<Animator>(Make("PickSpecialAnimation", canvas.transform));
		Add<Text>(Make("NumberAnimationText", canvas.transform));
		GameObject number = Make("NumberAnimationImage", canvas.transform);
		Add<Image>(number);
		Add<AudioSource>(number);
		// GameObject.Find returns only active objects. It finds OpenCloseInventory because the
		// loop above made it active under the active Canvas; the same holds for Crosshair and Dot
		// below.
		GameObject label = Make("InventoryLabel", GameObject.Find("OpenCloseInventory").transform);
		Add<Text>(label);
		Add<Localization>(label).dialogText = "Inventory";
		ui.Crosshair = GameObject.Find("Crosshair");
		ui.dotForCrosshair = GameObject.Find("Dot").GetComponent<Image>();
		ui.dotForCrosshair.sprite = Resources.Load<Sprite>("Dot");

		GameObject holder = Make("InventoryRoot", canvas.transform);
		GameObject barCanvas = Make("InventoryCanvas", holder.transform);
		Add<Canvas>(barCanvas);
		Add<RectTransform>(barCanvas);
		GameObject bar = Make("InventoryBar", barCanvas.transform);
		Add<RectTransform>(bar).sizeDelta = new Vector2(512, 100);
		TrackGUI track = Add<TrackGUI>(bar);
		track.LookDownForInventory = Make("LookDownForInventory", canvas.transform, false);
		track.UI = canvas;
		track.uiCamera = uiCamera;
		track.mainCamera = camera;
		track.speed = 5;
		// Five inventory slots, EgoInv0 to EgoInv4, as children of the bar.
		for (int i = 0; i < 5; i++)
		{
			GameObject slot = Make("EgoInv" + i, bar.transform);
			Add<Button>(slot);
			Add<Image>(slot);
		}

		GameObject managers = Make("GameManager");
		// GameManager's Awake looks up GameOptions, which only the MainMenu builder creates. A
		// room therefore relies on MainMenu having run earlier and its GameOptions object still
		// existing.
		Add<GameManager>(managers);
		Add<CameraManager>(managers).currentCamera = camera;
		InputManager input = Add<InputManager>(managers);
		input.crossTransform = cross.transform;
		input.Crosshair = ui.Crosshair;
		Add<InventoryHolder>(managers);
		Add<StepsManager>(managers);
		Add<HintHandManager>(managers).hintHand = Make("HintHand");
		Add<Story>(managers);
		Add<EventSystem>(managers);

		for (int i = 0; i < 2; i++)
		{
			Add<Animator>(Make("Step" + i, null, true, "Stepps"));
		}

		InventoryItem key = Item("Key", true);
		InventoryItem rope = Item("Rope", true);
		InventoryItem keyOnRope = Item("KeyOnRope", false);
		InventoryItem coin = Item("Coin", true);
		// Crafting key with rope yields keyOnRope. That item does not start in the inventory, so
		// it appears only through crafting.
		key.canCraft = true;
		key.craftWith = rope;
		key.craftResult = keyOnRope;

		GameObject drawer = Make("Drawer", null, true, "Selectable");
		drawer.transform.position = new Vector3(0, 0, 5);
		Add<BoxCollider>(drawer);
		Interactive(drawer, new DialogUpdate { dialogText = "It's locked.", clearTime = 2 });
		GameObject sign = Make("AdSign", null, true, "Selectable");
		sign.transform.position = new Vector3(0, 2, 5);
		Add<BoxCollider>(sign);
		// The BehaviorTree used here runs its tasks in order, and a Failure ends the tree. The
		// digits are typed only if all three ad tasks succeed.
		Interactive(sign, new AdLoading(), new AdMobAd(), new ImmersvAd(), new BehaviorDesigner.Runtime.Tasks.EGO.TextWriter { fullText = "2413", delay = 0.6f });

		GameObject box = Make("Box", null, true, "Selectable");
		box.transform.position = new Vector3(-2, 2, 5);
		Add<BoxCollider>(box);
		// One shared variable is handed to both pick tasks, so both refer to the same coin object.
		SharedGameObject picked = new SharedGameObject { Value = coin.gameObject };
		Interactive(box, new PickSpecialAnimation { inventoryItem = picked }, new PickAnimation { inventoryItem = picked, HintForInventory = true },
			new BehaviorDesigner.Runtime.Tasks.EGO.TextWriter { fullText = "1887", delay = 0.6f });

		if (room > 0)
		{
			Vector3[] places = { new Vector3(-2, 0, 5), new Vector3(0, -2, 5), new Vector3(2, 0, 5) };
			for (int i = 0; i < places.Length; i++)
			{
				GameObject found = Make(i.ToString(), null, true, i.ToString());
				found.transform.position = places[i];
				Add<BoxCollider>(found);
				Add<MeshRenderer>(found);
				Add<ParticleSystem>(found);
				Add<InteractionController>(found);
				// Rooms 1 to 6 map to ChooseRoom values 0 to 5. Value i, which runs from 0 to 2,
				// identifies which of the three objects was found.
				Interactive(found, new SaveCurrentObject { value = i, type = (SaveCurrentObject.ChooseRoom)(room - 1) },
					new DialogUpdate { dialogText = "You found it!", clearTime = 2 });
				// A second tree on the same object, outside ObjectInteraction. startWhenEnabled
				// keeps its default of true, so it starts as soon as it is enabled. It hides the
				// object only if the room is in resume mode and object i is already saved; a
				// failed check ends the sequence and the object stays visible.
				found.AddComponent<BehaviorTree>().tasks.AddRange(new BehaviorDesigner.Runtime.Tasks.Task[] { new CheckRoomMode { type = CheckRoomMode.ChooseRoomMode.resume },
					new CheckSaveObject { type = (CheckSaveObject.ChooseRoom)(room - 1), checkForValue = i }, new SetActive { active = false } });
			}
		}
		else
		{
			GameObject scare = Make("Scare");
			Add<Animator>(scare);
			GameObject face = Make("ScareFace", scare.transform);
			// Setting position rather than localPosition places the face in world space, whatever
			// the Scare parent's position.
			face.transform.position = new Vector3(-2, 0, 5);
			Add<MeshRenderer>(face);
			NightmareAnimationActivator nightmare = Add<NightmareAnimationActivator>(face);
			nightmare.ghostChainsawSounds = Make("GhostChainsawSounds", scare.transform, false);
			nightmare.backfaceCull2 = Make("Blood", scare.transform, false);
			nightmare.story2 = Make("StoryPanel", canvas.transform, false);
			nightmare.story2FadeOut = Make("StoryFadeOut", canvas.transform, false);
			GameObject attacker = Make("GhostAttacker");
			attacker.transform.position = new Vector3(2, 0, 5);
			Add<MeshRenderer>(attacker);
			Add<NightmareGhostActivator>(attacker).ghostAttack2 = Make("GhostAttack", attacker.transform, false);
			GameObject ghost = Make("Ghost");
			ghost.transform.position = new Vector3(0, -2, 5);
			Add<MeshRenderer>(ghost);
			Add<Animator>(ghost);
			Add<AudioSource>(ghost);
			Add<GhostTrigger>(ghost).delayTime = 1;
		}
	}

	/// <summary>
	/// Sprites are looked up by name plus suffix. For example, Key loads Key_Icon and Key_Selected.
	/// </summary>
	static InventoryItem Item(string name, bool startsInInventory)
	{
		InventoryItem item = Add<InventoryItem>(Make(name));
		item.startsInInventory = startsInInventory;
		item.icon = Resources.Load<Sprite>(name + "_Icon");
		item.iconSelected = Resources.Load<Sprite>(name + "_Selected");
		return item;
	}

	/// <summary>An object that a tap or the gaze interacts with: its tree waits until the interaction starts it.</summary>
	public static ObjectInteraction Interactive(GameObject go, params BehaviorDesigner.Runtime.Tasks.Task[] tasks)
	{
		// Added directly, not through Add, so the tree is not listed in Behaviours.
		BehaviorTree tree = go.AddComponent<BehaviorTree>();
		// Both lines are needed. With the component disabled the tree does not tick, and with
		// startWhenEnabled false re-enabling it alone does not begin a run. Only EnableBehavior,
		// which both enables and begins, starts the tasks.
		tree.startWhenEnabled = false;
		tree.enabled = false;
		tree.tasks.AddRange(tasks);
		ObjectInteraction interaction = Add<ObjectInteraction>(go);
		interaction.onInteractBT = tree;
		return interaction;
	}

	/// <summary>The assets the code loads from Resources.</summary>
	static void Assets()
	{
		GameObject loading = Asset("Loading");
		// speed is set through reflection because it is not a public field. LoadingBar is then
		// found again by name, which returns the child made on the next line.
		Set(Add<PickLoading>(loading), "speed", 50f);
		loading.GetComponent<PickLoading>().LoadingBar = Make("LoadingBar", loading.transform).transform;
		Add<Image>(loading.transform.Find("LoadingBar").gameObject);
		Asset("AdLoading");
		Add<BoxCollider>(Asset("HintObject"));
		foreach (string rarity in new[] { "Rare", "Common", "Uncommon" })
		{
			// The paths are RandomGhostsRare/RareGhost, RandomGhostsCommon/CommonGhost and
			// RandomGhostsUncommon/UncommonGhost, one folder per GhostType rarity.
			Add<MeshRenderer>(Asset("RandomGhosts" + rarity + "/" + rarity + "Ghost"));
		}
	}

	static GameObject Asset(string path)
	{
		// The object's name is the text after the last slash. For Loading, which has no slash,
		// LastIndexOf gives -1 and +1 gives 0, so the whole path becomes the name.
		GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		Resources.Add(path, go);
		return go;
	}
}
