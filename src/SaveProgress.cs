/*
 * Keeps the object ids the player has recorded in each of six rooms and stores them as one JSON
 * string in PlayerPrefs. Start loads the saved lists, SaveRooms writes them back, and
 * CheckForFirstMissingObject derives for each room the lowest id not yet recorded, using the
 * public allObjectsInRoom counts as limits. The first instance's Awake claims the static instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SaveProgress : MonoBehaviour {

	/// <summary>
	/// Hold 0 until CheckForFirstMissingObject sets them.
	/// </summary>
	[HideInInspector]
	public int MissingIntegerRoom1, MissingIntegerRoom2, MissingIntegerRoom3, MissingIntegerRoom4, MissingIntegerRoom5, MissingIntegerRoom6;

	/// <summary>
	/// Set once a room's missing id is found, so the count check after the scan does not overwrite
	/// it.
	/// </summary>
	bool flagRoom1,flagRoom2,flagRoom3,flagRoom4,flagRoom5,flagRoom6;

	public int allObjectsInRoom1, allObjectsInRoom2, allObjectsInRoom3, allObjectsInRoom4, allObjectsInRoom5, allObjectsInRoom6;

	public static SaveProgress instance;

	public ProgressInRoomsSave saveRooms = new ProgressInRoomsSave ();

	void Awake(){
		if(instance != null)
			return;
		instance = this;
	}

	public void SaveRooms()
	{
		PlayerPrefs.SetString ("ProgressInRoomsSave", JsonUtility.ToJson (saveRooms));

	}

	/// <summary>
	/// Without a saved key, the current lists are written first and read back, so saveRooms and
	/// PlayerPrefs match from the first run.
	/// </summary>
	public void LoadSaveRooms(){

		if(PlayerPrefs.HasKey("ProgressInRoomsSave")){
			
			saveRooms = JsonUtility.FromJson<ProgressInRoomsSave>(PlayerPrefs.GetString("ProgressInRoomsSave"));
		}else
		{
			PlayerPrefs.SetString ("ProgressInRoomsSave", JsonUtility.ToJson (saveRooms));
			saveRooms = JsonUtility.FromJson<ProgressInRoomsSave>(PlayerPrefs.GetString("ProgressInRoomsSave"));

		}
			
	}

    public void CheckForFirstMissingObject()
    {
		MissingIntegerRoom1 = 0;
		MissingIntegerRoom2 = 0;
		MissingIntegerRoom3 = 0;
		MissingIntegerRoom4 = 0;
		MissingIntegerRoom5 = 0;
		MissingIntegerRoom6 = 0;

		flagRoom1 = false;
		flagRoom2 = false;
		flagRoom3 = false;
		flagRoom4 = false;
		flagRoom5 = false;
		flagRoom6 = false;

		// Sorting in place lets each room's scan compare the value at index i with i itself; the
		// sorted order is also what the next SaveRooms call writes.
		saveRooms.Room1.Sort ();
		saveRooms.Room2.Sort ();
		saveRooms.Room3.Sort ();
		saveRooms.Room4.Sort ();
		saveRooms.Room5.Sort ();
		saveRooms.Room6.Sort ();



		#region ROOM1
		// An empty room reports 0 and skips the count check below.
		if ((saveRooms.Room1.Count == 0)) {
			MissingIntegerRoom1 = 0;
			flagRoom1 = true;
		}else if ((saveRooms.Room1.Count != 0)) {
			for (int i = 0; i <= saveRooms.Room1.Count - 1; i++) {

				// The first index whose value differs from itself is the lowest missing id:
				// [0,1,3] gives 2, and setting i to Count ends the loop. With a repeated id,
				// [0,0,1] gives 1.
				if (saveRooms.Room1[i] != i && !flagRoom1) {
					MissingIntegerRoom1 = i;
					i = saveRooms.Room1.Count;
					flagRoom1 = true;
				} 

			}
		}  

		// If ids 0 to Count-1 are all present, the next id is Count: [0,1,2] with 5 objects gives
		// 3; with all objects recorded the value stays 0.
		if (!flagRoom1 && saveRooms.Room1.Count < allObjectsInRoom1) {
			MissingIntegerRoom1 = saveRooms.Room1.Count;
		}


		#endregion



		#region ROOM2
		if ((saveRooms.Room2.Count == 0)) {
			MissingIntegerRoom2 = 0;
			flagRoom2 = true;
		}else if ((saveRooms.Room2.Count != 0)) {
			for (int i = 0; i <= saveRooms.Room2.Count - 1; i++) {

				if (saveRooms.Room2[i] != i && !flagRoom2) {
					MissingIntegerRoom2 = i;
					i = saveRooms.Room2.Count;
					flagRoom2 = true;
				} 

			}
		}  

		if (!flagRoom2 && saveRooms.Room2.Count < allObjectsInRoom2) {
			MissingIntegerRoom2 = saveRooms.Room2.Count;
		}
		#endregion

		#region ROOM3
		if ((saveRooms.Room3.Count == 0)) {
			MissingIntegerRoom3 = 0;
			flagRoom3 = true;
		}else if ((saveRooms.Room3.Count != 0)) {
			for (int i = 0; i <= saveRooms.Room3.Count - 1; i++) {

				if (saveRooms.Room3[i] != i && !flagRoom3) {
					MissingIntegerRoom3 = i;
					i = saveRooms.Room3.Count;
					flagRoom3 = true;
				} 

			}
		}  

		if (!flagRoom3 && saveRooms.Room3.Count < allObjectsInRoom3) {
			MissingIntegerRoom3 = saveRooms.Room3.Count;
		}
		#endregion

		#region ROOM4
		if ((saveRooms.Room4.Count == 0)) {
			MissingIntegerRoom4 = 0;
			flagRoom4 = true;
		}else if ((saveRooms.Room4.Count != 0)) {
			for (int i = 0; i <= saveRooms.Room4.Count - 1; i++) {

				if (saveRooms.Room4[i] != i && !flagRoom4) {
					MissingIntegerRoom4 = i;
					i = saveRooms.Room4.Count;
					flagRoom4 = true;
				} 

			}
		}  

		if (!flagRoom4 && saveRooms.Room4.Count < allObjectsInRoom4) {
			MissingIntegerRoom4 = saveRooms.Room4.Count;
		}
		#endregion


		#region ROOM5
		if ((saveRooms.Room5.Count == 0)) {
			MissingIntegerRoom5 = 0;
			flagRoom5 = true;
		}else if ((saveRooms.Room5.Count != 0)) {
			for (int i = 0; i <= saveRooms.Room5.Count - 1; i++) {

				if (saveRooms.Room5[i] != i && !flagRoom5) {
					MissingIntegerRoom5 = i;
					i = saveRooms.Room5.Count;
					flagRoom5 = true;
				} 

			}
		}  

		if (!flagRoom5 && saveRooms.Room5.Count < allObjectsInRoom5) {
			MissingIntegerRoom5 = saveRooms.Room5.Count;
		}
		#endregion


		#region ROOM6
		if ((saveRooms.Room6.Count == 0)) {
			MissingIntegerRoom6 = 0;
			flagRoom6 = true;
		}else if ((saveRooms.Room6.Count != 0)) {
			for (int i = 0; i <= saveRooms.Room6.Count - 1; i++) {

				if (saveRooms.Room6[i] != i && !flagRoom6) {
					MissingIntegerRoom6 = i;
					i = saveRooms.Room6.Count;
					flagRoom6 = true;
				} 

			}
		}  

		if (!flagRoom6 && saveRooms.Room6.Count < allObjectsInRoom6) {
			MissingIntegerRoom6 = saveRooms.Room6.Count;
		}
		#endregion


    }

	void Start(){
		LoadSaveRooms ();
	}



}

/// <summary>
/// Serialized form of the progress: one list of recorded object ids per room.
/// </summary>
public class ProgressInRoomsSave{
	
	public List<int> Room1 = new List<int>();
	public List<int> Room2 = new List<int>();
	public List<int> Room3 = new List<int>();
	public List<int> Room4 = new List<int>();
	public List<int> Room5 = new List<int>();
	public List<int> Room6 = new List<int>();


}
