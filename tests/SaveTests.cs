/*
 * Checks how found objects are saved per room, how those saved numbers reach the room menu and the
 * tasks CheckSaveObject and ClearSave, and when the hint hand and hint boxes appear. Tap simulates
 * a finger press and release at a screen point, then runs one second so the touched object can
 * react. Most tests set progress through the shared SaveProgress instance before loading a scene,
 * and then read back PlayerPrefs, the missing numbers or the scene objects.
 */
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Basic;
using EGO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SaveTests
{
	static void Tap(float x, float y)
	{
		// Began and Ended are sent on separate frames.
		Input.Touch(new Vector2(x, y), TouchPhase.Began);
		Engine.Frame();
		Input.Touch(new Vector2(x, y), TouchPhase.Ended);
		Engine.Run(1);
	}

	static ProgressInRoomsSave Rooms => SaveProgress.instance.saveRooms;

	[Fact]
	public void AFoundObjectIsSavedAndReportedBackInTheRoomMenu()
	{
		Game.Start();
		Game.Load("Room2");
		// In Room2 this point hits object 0, which disappears once it is found.
		Tap(586, 540);
		Assert.Null(GameObject.Find("0"));

		Game.Load("MenuVR");
		Game.Find<MenuVrButtons>("Canvas").Room2Button();

		Assert.Contains("\"Room2\":[0]", PlayerPrefs.GetString("ProgressInRoomsSave"));
		// With only 0 saved, the next missing number is 1, and the menu opens the continue
		// question.
		Assert.Equal(1, SaveProgress.instance.MissingIntegerRoom2);
		Assert.NotNull(GameObject.Find("ChooseContinueOption"));
	}

	[Fact]
	public void EachRoomGivesTheMissingNumberOfItsOwnList()
	{
		Game.Start();
		Rooms.Room1.AddRange(new[] { 0, 2 });
		Rooms.Room2.AddRange(new[] { 2, 0, 1 });
		Rooms.Room3.AddRange(new[] { 0, 1 });
		Rooms.Room4.Add(1);
		Rooms.Room5.AddRange(new[] { 1, 0 });
		Rooms.Room6.Add(0);
		Game.Load("MenuVR");
		SaveProgress s = SaveProgress.instance;
		// {0, 2} gives 1, {0, 1} gives 2, {1} gives 0 and {0} gives 1; {2, 0, 1} gives 0 here,
		// while {0, 1, 2} gave 3 in SaveProgressTests with allObjectsInRoom2 set to 5.
		Assert.Equal(new[] { 1, 0, 2, 0, 2, 1 }, new[] { s.MissingIntegerRoom1, s.MissingIntegerRoom2, s.MissingIntegerRoom3,
			s.MissingIntegerRoom4, s.MissingIntegerRoom5, s.MissingIntegerRoom6 });
	}

	[Theory]
	[InlineData(CheckSaveObject.ChooseRoom.Room1, 0, TaskStatus.Failure)]
	[InlineData(CheckSaveObject.ChooseRoom.Room4, 2, TaskStatus.Success)]
	[InlineData(CheckSaveObject.ChooseRoom.Room6, 1, TaskStatus.Failure)]
	public void CheckSaveObjectSucceedsOnlyForASavedNumber(CheckSaveObject.ChooseRoom room, int value, TaskStatus expected)
	{
		Game.Start();
		Rooms.Room4.AddRange(new[] { 0, 2 });
		Rooms.Room6.AddRange(new[] { 0, 2 });
		// OnUpdate alone decides: it succeeds only when the chosen room's list holds the number.
		Assert.Equal(expected, new CheckSaveObject { type = room, checkForValue = value }.OnUpdate());
	}

	[Theory]
	[InlineData(ClearSave.ChooseRoom.Room3, 5)]
	[InlineData(ClearSave.ChooseRoom.clearAll, 0)]
	public void ClearSaveEmptiesOneRoomOrAllAndSavesAtOnce(ClearSave.ChooseRoom type, int kept)
	{
		Game.Start();
		foreach (List<int> room in new[] { Rooms.Room1, Rooms.Room2, Rooms.Room3, Rooms.Room4, Rooms.Room5, Rooms.Room6 })
		{
			room.Add(0);
		}
		Assert.Equal(TaskStatus.Success, new ClearSave { type = type }.OnUpdate());
		string saved = PlayerPrefs.GetString("ProgressInRoomsSave");
		Assert.Contains("\"Room3\":[]", saved);
		// Counts the "[0]" lists left: clearing Room3 keeps the other five and clearAll keeps
		// none, and the result is already in PlayerPrefs with no separate save call.
		Assert.Equal(kept, saved.Split("[0]").Length - 1);
	}

	[Theory]
	[InlineData(true, "1")]
	[InlineData(false, "0")]
	public void ContinuingKeepsTheSavedNumbersAndRestartingSkipsTheHintLookUpOnce(bool resume, string target)
	{
		Game.Start(("LevelsUnlocked", 1));
		Rooms.Room2.AddRange(new[] { 0, 2 });
		Game.Load("MenuVR");
		Game.Options.activateHintHand = true;
		MenuVrButtons menu = Game.Find<MenuVrButtons>("Canvas");
		menu.Room2Button();
		if (resume)
		{
			menu.ContinueYes();
		}
		else
		{
			menu.ContinueNo();
		}
		menu.NormalButton();
		Engine.Run(1);

		// Both paths keep Room2's saved 0 and 2 at this point; the hand aims at object 1 when
		// continuing and at object 0 when restarting, and only continuing removes the found object
		// 2.
		Assert.Equal("Room2", SceneManager.GetActiveScene().name);
		Assert.False(Game.Options.clearMissingObjects);
		Assert.Equal(TaskStatus.Success, new CheckSaveObject { type = CheckSaveObject.ChooseRoom.Room2, checkForValue = 2 }.OnUpdate());
		Transform hand = GameObject.Find("HintHand").transform;
		Vector3 aim = GameObject.Find(target).transform.position - hand.position;
		// The hand's forward axis must point at the target to within 0.001.
		Assert.True(Vector3.Distance(hand.rotation * new Vector3(0, 0, 1), aim.normalized) < 0.001f);
		Assert.True(Game.Find<ParticleSystem>(target).enableEmission);
		Assert.Equal(resume, GameObject.Find("2") == null);

		// Hiding the targeted object removes the hand on the next frame.
		GameObject.Find(target).SetActive(false);
		Engine.Frame();
		Assert.Null(GameObject.Find("HintHand"));
	}

	/// <summary>
	/// The hand shows in Room1 with no levels unlocked and in Room4 with four, but not in the other
	/// room of each pair.
	/// </summary>
	[Theory]
	[InlineData(0, "Room1", true)]
	[InlineData(0, "Room2", false)]
	[InlineData(4, "Room4", true)]
	[InlineData(4, "Room3", false)]
	public void TheHintHandShowsOnlyInTheNewestUnlockedRoom(int levelsUnlocked, string room, bool shown)
	{
		Game.Start(("LevelsUnlocked", levelsUnlocked));
		Game.Options.activateHintHand = true;
		Game.Load(room);
		Assert.Equal(shown, GameObject.Find("HintHand") != null);
	}

	[Fact]
	public void TheHintHandStaysQuietWhenNothingHasTheMissingTag()
	{
		Game.Start();
		Game.Options.activateHintHand = true;
		SceneManager.LoadScene("Room1");
		Engine.Frame();
		// The only object the hand could target loses its tag, and the run must neither throw nor
		// show the hand.
		GameObject.Find("0").tag = "Untagged";

		Assert.DoesNotContain("Exception", Game.Log(() => Engine.Run(1)));
		Assert.Null(GameObject.Find("HintHand"));
	}

	[Fact]
	public void OutsideTheRoomsTheHintHandIsSwitchedOff()
	{
		Game.Start();
		Game.Options.activateHintHand = true;
		Game.Load("MenuVR");
		new GameObject("Hint").AddComponent<HintHandManager>().hintHand = new GameObject("HintHand");
		Engine.Frame();
		// A HintHandManager in the menu scene clears activateHintHand within one frame.
		Assert.False(Game.Options.activateHintHand);
	}

	[Theory]
	[InlineData(1, false)]
	[InlineData(0, true)]
	public void SavingAFoundObjectTurnsTheHintOffOnlyWhileTheHandShows(int levelsUnlocked, bool hintAfter)
	{
		Game.Start(("LevelsUnlocked", levelsUnlocked));
		Game.Options.activateHintHand = true;
		Game.Load("Room2");
		Tap(586, 540);
		Assert.Equal(new[] { 0 }, Rooms.Room2);
		// Saving object 0 clears the hint when one level is unlocked and leaves it on when none
		// is.
		Assert.Equal(hintAfter, Game.Options.activateHintHand);
	}

	[Theory]
	[InlineData(5)]
	[InlineData(3)]
	[InlineData(5, 3)]
	public void NotificationFiveTurnsTheHintHandOnAndAnyOtherOffTheLastDeciding(params int[] ids)
	{
		Game.Start();
		bool on = ids[ids.Length - 1] == 5;
		// The flag starts opposite to the expected result so the last notification's effect shows;
		// id 5 turns it on and any other id turns it off.
		Game.Options.activateHintHand = !on;
		foreach (int id in ids)
		{
			UTNotifications.Manager.Instance.ScheduleNotification(DateTime.Now, "Hint", "Hint " + id, id, null, string.Empty);
		}
		Engine.Frame();
		Assert.Equal(on, Game.Options.activateHintHand);
	}

	/// <summary>
	/// For the (0.5, 1, 2) collider, the box is three times that size on each axis but 0.01 on a
	/// thin axis, and hints off create no box at all.
	/// </summary>
	[Theory]
	[InlineData(true, true, false, false, 0.01f, 3f, 6f)]
	[InlineData(true, false, true, true, 1.5f, 0.01f, 0.01f)]
	[InlineData(false, false, false, false, 0f, 0f, 0f)]
	public void AHintBoxIsCentredOnTheColliderAndThreeTimesItOrThin(bool hintOn, bool thinX, bool thinY, bool thinZ, float x, float y, float z)
	{
		Game.Start();
		Game.Options.isHintOn = hintOn;
		Game.Load("Room2");
		GameObject box = new GameObject("Box");
		BoxCollider collider = box.AddComponent<BoxCollider>();
		collider.center = new Vector3(1, 2, 3);
		collider.size = new Vector3(0.5f, 1, 2);
		Transform lid = new GameObject("Lid").transform;
		lid.parent = box.transform;
		HintController hint = box.AddComponent<HintController>();
		hint.thinX = thinX;
		hint.thinY = thinY;
		hint.thinZ = thinZ;
		Engine.Frame();

		Transform hintBox = box.transform.Find("HintObject(Clone)");
		Assert.Equal(hintOn, hintBox != null);
		if (hintOn)
		{
			Assert.Equal(collider.center, hintBox.localPosition);
			Assert.Equal(new Vector3(x, y, z), hintBox.GetComponent<BoxCollider>().size);
		}
		// Adding the hint box leaves existing children such as the lid where they were.
		Assert.Equal(Vector3.zero, lid.localPosition);
	}
}
