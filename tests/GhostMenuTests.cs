/*
 * Checks the ghost quest menu through its saved prefs. Each test seeds PlayerPrefs through
 * Game.Start and opens the GhostMenu scene, either directly or via the main menu. It then plays
 * button names or keys with MenuTests.Play, whose returned text is the captured log. It checks the
 * faded-in room, the active lock, selection and start objects, the active scene, and logged
 * analytics or notification lines. GhostLevels, FlagUnlock, FlagStartTimer and TimeWanted are the
 * prefs seeded or read back to drive quest unlocking and its 23-hour countdown.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using EGO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GhostMenuTests
{
	/// <summary>
	/// Whole Unix seconds, the same scale as the TimeWanted pref the tests store.
	/// </summary>
	static int Now => (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();

	/// <summary>
	/// Game.Start plays the main menu first; GhostMenu then gets one second before its canvas
	/// script is returned.
	/// </summary>
	static GhostMenuButtons Open(params (string key, int value)[] prefs)
	{
		Game.Start(prefs);
		Game.Load("GhostMenu");
		return Game.Find<GhostMenuButtons>("Canvas");
	}

	/// <summary>The room faded in and the locks, selections and start button shown.</summary>
	static string Shown(GhostMenuButtons menu)
	{
		// Range(2, 5) yields Room2 to Room6, and Single throws unless exactly one of them has
		// fadeIn set. Trim drops the trailing space left when none of the five objects is active.
		return ("Room" + Enumerable.Range(2, 5).Single(n => Game.Find<Animator>("Room" + n).GetBool("fadeIn"))
			+ " " + MenuTests.Active(menu.lock1, menu.lock2, menu.select1, menu.select2, menu.startGameButton)).Trim();
	}

	[Fact]
	public void GhostMenuStartsTheChosenQuest()
	{
		// The menu is reached through the main menu's GhostMode button here, which also covers the
		// ambient sound and the UnlockGhostLevels pref.
		Game.Start(("GhostLevels", 5));
		MenuTests.Play(Game.Find<MainMenuButtons>("Canvas"), "GhostMode", 1);
		GhostMenuButtons menu = Game.Find<GhostMenuButtons>("Canvas");
		Assert.Equal("Room3 Select2 StartGameButton", Shown(menu));
		Assert.True(Game.Find<AudioSource>("AmbientSound").isPlaying);
		Assert.Equal((1, GameOptions.roomState.ChestMode3), (PlayerPrefs.GetInt("UnlockGhostLevels"), Game.Options.rmState));
		MenuTests.Play(menu, "GhostStory1 StartButton");
		// StartButton opens the mode choice and switches the room state to ChestMode2 before any
		// mode is picked.
		Assert.True(menu.ChooseModeOption.activeSelf && Game.Options.rmState == GameOptions.roomState.ChestMode2);
		Assert.Contains("Start:Room3\nGameAnalytics design event: Room3:Normal", MenuTests.Play(menu, "NormalButton", 1));
		Assert.True(SceneManager.GetActiveScene().name == "Room3" && Game.Options.myState == GameOptions.gameState.normalMode);
	}

	[Fact]
	public void VrButtonStartsTheQuestAfterTheDelay()
	{
		GhostMenuButtons menu = Open(("GhostLevels", 5));
		Assert.Contains("Start:Room3\nGameAnalytics design event: Room3:VR", MenuTests.Play(menu, "VrButton esc", 1));
		Assert.True(menu.VRInstruction.activeSelf && Game.Options.myState == GameOptions.gameState.vrMode);
		// The VR path logs the start at once but stays on GhostMenu; Room3 is active only after a
		// further 1.1 seconds.
		Assert.Equal("GhostMenu", SceneManager.GetActiveScene().name);
		Engine.Run(1.1f);
		Assert.Equal("Room3", SceneManager.GetActiveScene().name);
	}

	/// <summary>
	/// The arrows wrap around the five rooms: with 2 levels a left arrow lands on Room6, and with
	/// 10 a right arrow lands on Room2. The last three rows trace which quest taps keep the default
	/// Select2 and which clear it.
	/// </summary>
	[Theory]
	[InlineData(4, "", "Room3 Lock2 Select1 StartGameButton")]
	[InlineData(5, "ArrowRight ArrowRight", "Room4 Lock1 Lock2")]
	[InlineData(5, "ArrowLeft", "Room2")]
	[InlineData(2, "ArrowLeft", "Room6 Lock1 Lock2")]
	[InlineData(10, "ArrowRight", "Room2")]
	[InlineData(5, "GhostStory2", "Room3")]
	[InlineData(5, "GhostStory1 GhostStory1", "Room3")]
	[InlineData(5, "GhostStory1 GhostStory2", "Room3 Select2 StartGameButton")]
	public void ArrowsCycleRoomsAndQuestsOpenAndToggle(int ghostLevels, string actions, string shown)
	{
		GhostMenuButtons menu = Open(("GhostLevels", ghostLevels));
		MenuTests.Play(menu, actions);
		// Only arrow presses start the transition: input blocked, particles and click sound
		// playing. This is checked before the 1.1 seconds of settling.
		Assert.Equal(actions.StartsWith("Arrow"), menu.blockAllInput.activeSelf && menu.FadingParticleSystem.isPlaying && menu.buttonAudioSource.isPlaying);
		Engine.Run(1.1f);
		Assert.Equal(shown, Shown(menu));
	}

	[Theory]
	[InlineData(3725, "21:57:54")]
	[InlineData(23 * 3600 - 1, "00:00:00")]
	public void CountdownShowsTimeLeftAndNotifiesOnce(int elapsed, string text)
	{
		Game.Start(("GhostLevels", 4), ("FlagUnlock", 4));
		SceneManager.LoadScene("GhostMenu");
		Engine.Frame();
		GhostMenuButtons menu = Game.Find<GhostMenuButtons>("Canvas");
		string log = "";
		int now;
		// Repeats until the clock second did not change while the menu played, so TimeWanted and
		// the menu's reading agree to the second.
		do
		{
			now = Now;
			PlayerPrefs.SetInt("TimeWanted", now - elapsed);
			log += MenuTests.Play(menu, "", 0.02f);
		}
		while (Now != now);
		// Read in this order, the five timer texts spell the whole time string.
		Assert.Equal(text, string.Concat(new[] { menu.timer1, menu.timer4, menu.timer2, menu.timer5, menu.timer3 }.Select(t => t.GetComponent<Text>().text)));
		log += MenuTests.Play(menu, "", 0.1f);
		// However many loop rounds ran, notification 4 must be scheduled exactly once.
		Assert.Single(Regex.Matches(log, "Notification 4"));
		string at = Regex.Match(log, "Notification 4 scheduled for (.*): Haunted rooms - New ghost quest unlocked!").Groups[1].Value;
		// elapsed / 3600 is integer division, so 3725 lowers both bounds by exactly 1 and 82799
		// lowers them by 22.
		Assert.InRange((DateTime.Parse(at) - DateTime.Now).TotalHours, 22.99 - elapsed / 3600, 23 - elapsed / 3600);
	}

	[Theory]
	[InlineData(4, 4, "5 0 0", "Room3 Select2 StartGameButton")]
	[InlineData(5, 5, "6 0 0", "Room4 Lock2 Select1 StartGameButton")]
	[InlineData(5, 0, "5 0 1", "Room3 Select2 StartGameButton")]
	[InlineData(11, 11, "11 11 1", "Room6 Select2 StartGameButton")]
	public void After23HoursTheNextQuestUnlocks(int ghostLevels, int flagUnlock, string prefs, string shown)
	{
		// TimeWanted two seconds past 23 hours ago, with the timer flag set, makes the unlock due
		// as soon as the menu runs.
		GhostMenuButtons menu = Open(("GhostLevels", ghostLevels), ("FlagUnlock", flagUnlock), ("FlagStartTimer", 1), ("TimeWanted", Now - 23 * 3600 - 2));
		Engine.Run(0.2f);
		Assert.Equal(shown, Shown(menu));
		// Read back as GhostLevels, FlagUnlock, FlagStartTimer. A matching FlagUnlock raises the
		// level and clears both flags; FlagUnlock 0 leaves the level and the timer flag; level 11
		// stays unchanged.
		Assert.Equal(prefs, string.Join(" ", new[] { "GhostLevels", "FlagUnlock", "FlagStartTimer" }.Select(PlayerPrefs.GetInt)));
	}

	[Theory]
	[InlineData("BackButton", "MenuVR")]
	[InlineData("esc", "MenuVR")]
	[InlineData("StartButton esc", "GhostMenu")]
	[InlineData("StartButton ChooseModeBackButton esc", "MenuVR")]
	public void BackAndEscapeReturnToTheRoomMenu(string actions, string scene)
	{
		GhostMenuButtons menu = Open(("GhostLevels", 5));
		string log = MenuTests.Play(menu, actions, 1);
		Assert.False(menu.ChooseModeOption.activeSelf);
		Assert.Equal(scene, SceneManager.GetActiveScene().name);
		// Only leaving for MenuVR logs the interstitial check. Escape after StartButton just
		// closes the mode choice and stays on GhostMenu.
		Assert.Equal(scene == "MenuVR", log.Contains("AdMobManager.instance.interstitial.IsLoaded"));
	}
}
