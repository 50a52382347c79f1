/*
 * Saves three room lists to PlayerPrefs, loads them back into an empty ProgressInRoomsSave and
 * checks that Room1 returns sorted and that each room's lowest missing number is found.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SaveProgressTests
{
	[Fact]
	public void RoomListsAreSavedLoadedBackAndGiveTheLowestMissingNumber()
	{
		Game.Start();
		SaveProgress save = SaveProgress.instance;
		save.saveRooms.Room1 = new List<int> { 3, 0, 1 };
		save.saveRooms.Room2 = new List<int> { 0, 1, 2 };
		save.saveRooms.Room3 = new List<int> { 0, 1, 2, 3, 4 };
		save.allObjectsInRoom2 = 5;
		save.allObjectsInRoom3 = 5;
		save.SaveRooms();
		save.saveRooms = new ProgressInRoomsSave();

		save.LoadSaveRooms();
		save.CheckForFirstMissingObject();

		Assert.Equal(new[] { 0, 1, 3 }, save.saveRooms.Room1);
		Assert.Contains("\"Room2\":[0,1,2]", PlayerPrefs.GetString("ProgressInRoomsSave"));
		Assert.Equal(2, save.MissingIntegerRoom1);
		Assert.Equal(3, save.MissingIntegerRoom2);
		// Room3 holds all five of its five objects, so nothing is missing and 0 is given.
		Assert.Equal(0, save.MissingIntegerRoom3);
	}
}
