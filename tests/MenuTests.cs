/*
 * Drives the main menu and the room menu by calling their public button methods by name and
 * pressing Escape. The tests then check which panels are active, what the game log says and which
 * scene is loaded. Play is the shared driver: it turns a space-separated action string into calls,
 * runs the engine for the given seconds and returns the log captured over the whole run. RoomMenu
 * sets the unlocked level count and the Room2 save list before MenuVR loads, so the menu opens on
 * that progress. Panels lists the room menu's four panels in a fixed order, so whole strings can
 * be compared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EGO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Keeps the argument order and joins only the names of active objects, so when none is active
	/// the result is an empty string, which several cases expect.
	/// </summary>
	public static string Active(params GameObject[] all) => string.Join(" ", all.Where(g => g.activeSelf).Select(g => g.name));

	/// <summary>Clicks the buttons named ("esc": Escape), runs the seconds, gives the log.</summary>
	public static string Play(MonoBehaviour menu, string actions, float seconds = 0)
	{
		return Game.Log(() =>
		{
			// Empty entries are dropped, so extra spaces in an action string do no harm.
			foreach (string action in actions.Split(' ', StringSplitOptions.RemoveEmptyEntries))
			{
				if (action == "esc")
				{
					// One frame follows the key press so the menu handles Escape before the next
					// action runs.
					Input.PressKey(KeyCode.Escape);
					Engine.Frame();
				}
				else
				{
					// Any other word must name a public parameterless method on the menu's runtime
					// type; reflection calls it with no arguments.
					menu.GetType().GetMethod(action).Invoke(menu, null);
				}
			}
			// Time runs only after every action, so delayed effects of the last click still land
			// in the returned log.
			Engine.Run(seconds);
		});
	}

	static MenuVrButtons RoomMenu(int levels, params int[] room2)
	{
		Game.Start(("LevelsUnlocked", levels));
		// The list is filled after Game.Start and before MenuVR loads, so the menu sees these
		// saved room numbers.
		SaveProgress.instance.saveRooms.Room2.AddRange(room2);
		Game.Load("MenuVR");
		return Game.Find<MenuVrButtons>("Canvas");
	}

	static string Panels(MenuVrButtons m) => Active(m.ChoosePanel, m.MissingGyro, m.ChooseContinueOption, m.ChooseModeOption);

	[Fact]
	public void MainMenuButtonsWork()
	{
		Game.Start();
		MainMenuButtons menu = Game.Find<MainMenuButtons>("Canvas");
		Assert.Equal(Application.version, Game.Find<Text>("BuildVersion").text);
		Assert.False(menu.soundOffImage.activeSelf || menu.lookDisableImage.activeSelf);
		Play(menu, "OpenSettings Mute Gaze");
		Assert.True(!menu.mainMenuImage.activeSelf && Game.Options.Mute && AudioListener.pause && menu.soundOffImage.activeSelf && !Game.Options.isGazeOn && menu.lookDisableImage.activeSelf);
		// The first Escape only closes the settings panel; the second, with the main panel back,
		// quits.
		Assert.DoesNotContain("Quit", Play(menu, "esc"));
		Assert.True(menu.mainMenuImage.activeSelf && !menu.settings.activeSelf);
		Assert.Contains("Application.Quit", Play(menu, "esc"));
		Assert.Contains("OpenURL", Play(menu, "MoreGames"));
		// One second is run so the loading circle and ad messages are logged in order and the
		// scene becomes MenuVR.
		Assert.Contains("LoadingCircle shown\nCoreX experience ad", Play(menu, "ChestMode1", 1));
		Assert.Equal("MenuVR", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void InVrTheMainMenuRestartsAndKeepsItsTexts()
	{
		CoreX.CxApi.VR.EnableVR(true);
		string log = Game.Log(() => Game.Start());

		Assert.Contains("CoreX VR disabled", log);
		Assert.DoesNotContain("Exception", log);
		Assert.Equal("Inventory", TextInitialization.instance.dictionary["Inventory"]);
	}

	[Theory]
	[InlineData(0, false, true)]
	[InlineData(0, true, false)]
	[InlineData(1, false, false)]
	public void SeventhLevelRevealsGhostModeOnce(int unlocked, bool mute, bool sound)
	{
		Game.Start(("LevelsUnlocked", 7), ("UnlockGhostLevels", unlocked));
		MainMenuButtons menu = Game.Find<MainMenuButtons>("Canvas");
		Game.Options.Mute = mute;
		Assert.Equal(unlocked == 1, menu.ghostMode.activeSelf);
		Engine.Run(0.5f);
		Assert.True(menu.ghostMode.activeSelf);
		Assert.Equal(unlocked == 0, menu.GhostLevelsLocker.activeSelf && menu.GhostLevelsLocker.GetComponent<Animator>().GetBool("unlock"));
		Assert.Equal(sound, menu.GhostLevelsLocker.GetComponent<AudioSource>().isPlaying);
		Assert.Equal((1, unlocked == 0 ? 2 : 0), (PlayerPrefs.GetInt("UnlockGhostLevels"), PlayerPrefs.GetInt("GhostLevels")));
	}

	[Fact]
	public void LowEndFallsBackToTouchWithoutCompass()
	{
		Environment.SetEnvironmentVariable("CX_BUILD_FLAGS", "LowEnd");
		Game.Start();
		Environment.SetEnvironmentVariable("CX_BUILD_FLAGS", null);
		MainMenuButtons menu = Game.Find<MainMenuButtons>("Canvas");
		Assert.True(menu.blockAllGameInput.activeSelf && !Game.Options.touchVersion);
		Engine.Run(1.1f);
		Assert.True(!menu.blockAllGameInput.activeSelf && Game.Options.touchVersion);
	}

	[Fact]
	public void RoomMenuHidesLocksAndStartsAfreshInVr()
	{
		MenuVrButtons menu = RoomMenu(4, 2, 0);
		// With four levels unlocked, the objects tagged LockedLevels are exactly 5, 6 and 7.
		Assert.Equal(new[] { "5", "6", "7" }, GameObject.FindGameObjectsWithTag("LockedLevels").Select(g => g.name));
		Assert.True(menu.ambientSound.isPlaying);
		// Room2 holds 2 and 0, so its lowest missing number is 1.
		Assert.Contains("MISSING INTEGER ROOM 2 - 1", Play(menu, "Room2Button ContinueNo"));
		Assert.False(Game.Options.clearMissingObjects);
		// clearMissingObjects becomes true only once a mode is picked, not at ContinueNo, and the
		// scene changes only after more than a second.
		Assert.Contains("Start:Room2\nGameAnalytics design event: Room2:VR", Play(menu, "VrButton", 1));
		Assert.True(Game.Options.clearMissingObjects && menu.VRInstruction.activeSelf && Game.Options.myState == GameOptions.gameState.vrMode);
		Assert.Equal("MenuVR", SceneManager.GetActiveScene().name);
		Engine.Run(1.1f);
		Assert.Equal("Room2", SceneManager.GetActiveScene().name);
	}

	[Theory]
	[InlineData("Chest1Button", 1, false)]
	[InlineData("Chest2Button", 2, true)]
	[InlineData("Chest3Button", 3, false)]
	[InlineData("Chest4Button", 4, true)]
	[InlineData("Room2Button", 2, false)]
	[InlineData("Room3Button", 3, true)]
	[InlineData("Room4Button", 4, false)]
	[InlineData("Room5Button", 5, true)]
	[InlineData("Room6Button", 6, false)]
	public void RoomButtonsAskToContinueOnlyWithSave(string button, int room, bool touch)
	{
		MenuVrButtons menu = RoomMenu(0);
		Game.Options.touchVersion = touch;
		Play(menu, button);
		// With nothing saved, the continue question is skipped and the mode choice opens at once;
		// the touch version also shows MissingGyro.
		Assert.Equal(touch ? "ChoosePanel MissingGyro ChooseModeOption" : "ChoosePanel ChooseModeOption", Panels(menu));
		((List<int>)typeof(ProgressInRoomsSave).GetField("Room" + room).GetValue(SaveProgress.instance.saveRooms)).Add(0);
		// Backing out first closes the mode choice, so the second press starts from the main
		// panel.
		Play(menu, "ChooseModeBackButton " + button);
		Assert.EndsWith("ChooseContinueOption", Panels(menu));
		Play(menu, "ContinueYes");
		Assert.True(menu.ChooseModeOption.activeSelf && Game.Options.rmState == GameOptions.roomState.resumeMode);
		Assert.Contains("Room" + room + ":Normal", Play(menu, "NormalButton", 1));
		Assert.Equal("Room" + room, SceneManager.GetActiveScene().name);
	}

	[Theory]
	[InlineData("Room2Button ContinueYes esc", "ChoosePanel ChooseContinueOption", null)]
	[InlineData("Room2Button ContinueYes ChooseModeBackButton", "ChoosePanel ChooseContinueOption", null)]
	[InlineData("Room2Button ContinueBackButton Room3Button ChooseModeBackButton", "", null)]
	[InlineData("Room2Button esc esc", "", "QUIT")]
	[InlineData("RoomNightmareButton ChooseModeBackButton esc", "", "QUIT")]
	[InlineData("GhostMode esc", "", null)]
	[InlineData("BackButton", "", "IsLoaded")]
	public void BackAndEscapeStepBackOnePanel(string actions, string open, string quit)
	{
		// Each case starts with Room2 holding a saved 0, so Room2Button opens the continue
		// question.
		MenuVrButtons menu = RoomMenu(0, 0);
		string log = Play(menu, actions);
		Assert.Equal(open, Panels(menu));
		// A null quit means the log has no Application.Quit; otherwise it must have
		// Application.Quit and that text too, such as IsLoaded for BackButton.
		Assert.Equal(quit != null, log.Contains("Application.Quit"));
		Assert.Contains(quit ?? "", log);
	}
}
