/*
 * The menu controller for the ghost rooms. It shows one of five rooms at a time and cycles them
 * with fading arrows. It also opens locks and two story choices per room from the saved
 * GhostLevels count, then loads the chosen room in normal or VR mode. Each room holds two levels,
 * so currentRoom is GhostLevels / 2, and an odd count also opens the room's second story. Update
 * counts down 23 hours from the saved TimeWanted seconds and then calls UnlockNextLevel, which
 * advances GhostLevels and refreshes or moves the room view.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using GameAnalyticsSDK;
using CoreX;
using Immersv;
using UTNotifications;

namespace EGO {
	public class GhostMenuButtons : MonoBehaviour {
		
		
		GameOptions _gameO;

		string sceneIndex = string.Empty;

		public GameObject MissingGyro;
		public GameObject loadingCircle;
		public GameObject ChooseModeOption;
		public GameObject startGameButton;
		public GameObject select1; 
		public GameObject select2; 
		GameObject room;
		GameObject ambientSound;
		bool isOn1;
		bool isOn2;
		public GameObject VRInstruction;
		public GameObject blockAllInput;
		public GameObject lock1;
		public GameObject lock2;
		/// <summary>
		/// FindRoom maps values 1 to 5 to Room2 through Room6; any other value only prints an error
		/// and leaves room as it was.
		/// </summary>
		int currentRoom;
		public GameObject timer1;
		public GameObject timer2;
		public GameObject timer3;
		public GameObject timer4;
		public GameObject timer5;
		bool flagNotification;

		const string PLACEMENT_ID = "YOUR_PLACEMENT_ID";

		/// <summary>
		/// This is set while a fade coroutine runs, so arrow presses during the one-second fade are
		/// ignored.
		/// </summary>
		bool lockArrows = false;

		public ParticleSystem FadingParticleSystem;

		//Audio
		public AudioSource buttonAudioSource;

		public float vrLevelsDelay;

		void Awake ()
		{
			flagNotification = true;
			_gameO = FindObjectOfType<GameOptions> ();
			ambientSound = GameObject.Find ("AmbientSound");

			startGameButton.SetActive (false);
			isOn1 = false;
			isOn2 = false;
			// Two levels per room, so a GhostLevels of 5 gives room 2, which FindRoom maps to
			// Room3.
			currentRoom = PlayerPrefs.GetInt ("GhostLevels") / 2;
			FindRoom ();
			Lock ();
			room.GetComponent<Animator> ().SetBool ("fadeIn", true);
			blockAllInput.SetActive (false);
			PlayerPrefs.SetInt ("UnlockGhostLevels", 1);

		}
		void Start ()
		{
			// If VR is still on when the menu opens, it is switched off, the mode is reset to
			// normal and this scene reloads, so the menu runs without VR.
			if (CxApi.VR.IsVREnabled ()) 
			{
				CxApi.VR.EnableVR (false);

				_gameO.myState = GameOptions.gameState.normalMode;
				SceneManager.LoadScene (SceneManager.GetActiveScene ().name);
			}

			if (_gameO.touchVersion)
			{
				MissingGyro.SetActive (true);
			}

			if (!_gameO.Mute)
			{
				ambientSound.GetComponent<AudioSource> ().Play ();
			}
		}

		private void FindRoom ()
		{
			switch (currentRoom) 
			{
			case 1:
				room = GameObject.Find ("Room2");
				break;
			case 2:
				room = GameObject.Find ("Room3");
				break;
			case 3:
				room = GameObject.Find ("Room4");
				break;
			case 4:
				room = GameObject.Find ("Room5");
				break;
			case 5: 
				room = GameObject.Find ("Room6");
				break;
			default : 
				print ("Error - wrong currentRoom");
				break;
			}
		}
		/// <summary>
		/// Both locks are first shown, then opened from GhostLevels. lock1 opens when this room is
		/// at or below GhostLevels / 2; lock2 opens when the room is below it or the count is odd.
		/// With GhostLevels 4, room 2 opens only lock1 and room 3 keeps both shut. With GhostLevels
		/// 5, room 2 opens both.
		/// </summary>
		private void Lock() 
		{
			print("PlayerPrefs.GetInt (\"GhostLevels\") "+ PlayerPrefs.GetInt("GhostLevels"));
			print ("currentRoom " + currentRoom);
			lock1.SetActive (true);
			lock2.SetActive (true);
		
			print ("PlayerPrefs.GetInt (\"GhostLevels\") / 2 = " + PlayerPrefs.GetInt ("GhostLevels") / 2);
			print ("currentRoom = " + currentRoom);

			if (PlayerPrefs.GetInt ("GhostLevels") / 2 >= currentRoom)
			{
				print ("lock1.SetActive (false);");
				lock1.SetActive (false);

				if (PlayerPrefs.GetInt ("GhostLevels") / 2 > currentRoom)
				{
					lock2.SetActive (false);
					print ("lock2.SetActive (false);");
				}
				if (PlayerPrefs.GetInt ("GhostLevels") % 2 != 0)
				{
					lock2.SetActive (false);
					print ("lock2.SetActive (false);");
				}
			}
			// On the player's own room, the open stories are toggled on. When both are open,
			// GhostStory2 runs last and clears the first, so the second story ends up selected.
			if (PlayerPrefs.GetInt ("GhostLevels") / 2 == currentRoom) 
			{
				if (!lock1.activeSelf) 
				{
					GhostStory1 ();
				}
				if (!lock2.activeSelf)
				{
					GhostStory2 ();
				}
			}
		}

		/// <summary>
		/// This clears the story selection and starts fading the current room out. The actual
		/// switch happens one second later in ArrowRightEnumerator, with blockAllInput shown in the
		/// meantime.
		/// </summary>
		public void ArrowRight ()
		{
			if (lockArrows) 
			{
				return;
			}
			lockArrows = true;
			buttonAudioSource.Play ();
			blockAllInput.SetActive (true);
			startGameButton.SetActive (false);
			select1.SetActive (false);
			select2.SetActive (false);
			isOn1 = false;
			isOn2 = false;
			FindRoom ();
			room.GetComponent<Animator> ().SetBool ("fadeIn", false);
			room.GetComponent<Animator> ().SetBool ("fadeOut", true);
			FadingParticleSystem.Play ();

			StartCoroutine (ArrowRightEnumerator ());				
		}

		/// <summary>
		/// FindRoom runs after currentRoom changes, so fadeIn reaches the new room's Animator. Lock
		/// then re-checks the locks for that room. Going past room 5 wraps back to 1.
		/// </summary>
		IEnumerator ArrowRightEnumerator ()
		{			
			yield return new WaitForSeconds (1.0f);			

			lockArrows = false;
			room.GetComponent<Animator> ().SetBool ("fadeOut", false);
			if (currentRoom < 5) 
			{
				currentRoom++;
			}
			else 
			{
				currentRoom = 1;
			}
			FindRoom ();		
			room.GetComponent<Animator> ().SetBool ("fadeIn", true);
			blockAllInput.SetActive (false);
			Lock ();
		}

		/// <summary>
		/// This mirrors ArrowRight, but steps backward through the rooms.
		/// </summary>
		public void ArrowLeft ()
		{
			if (lockArrows) 
			{
				return;
			}
			lockArrows = true;
			buttonAudioSource.Play ();
			blockAllInput.SetActive (true);
			startGameButton.SetActive (false);
			select1.SetActive (false);
			select2.SetActive (false);
			isOn1 = false;
			isOn2 = false;
			FindRoom ();
			room.GetComponent<Animator> ().SetBool ("fadeIn", false);
			room.GetComponent<Animator> ().SetBool ("fadeOut", true);
			FadingParticleSystem.Play ();

			StartCoroutine (ArrowLeftEnumerator ());
		}

		IEnumerator ArrowLeftEnumerator ()		
		{			
			yield return new WaitForSeconds (1.0f);			

			lockArrows = false;		
			room.GetComponent<Animator> ().SetBool ("fadeOut", false);
			// Going left from room 1 wraps to room 5.
			if (currentRoom > 1)
			{
				currentRoom--;
			}
			else
			{
				currentRoom = 5;
			}
			FindRoom ();
			room.GetComponent<Animator> ().SetBool ("fadeIn", true);
			blockAllInput.SetActive (false);
			Lock ();
		}

		/// <summary>
		/// Toggles the first story. Selecting it sets rmState to ChestMode2, shows the start button
		/// and deselects the second story. Pressing again deselects it and hides the start button,
		/// but leaves rmState as it was.
		/// </summary>
		public void GhostStory1 ()
		{
			if (!isOn1) {
				_gameO.rmState = GameOptions.roomState.ChestMode2;
				isOn1 = true;
				isOn2 = false;
				startGameButton.SetActive (true);
				select1.SetActive (true);
				select2.SetActive (false);
			} else {
				isOn1 = false;
				startGameButton.SetActive (false);
				select1.SetActive (false);
			}
		}
		/// <summary>
		/// Works like GhostStory1, except that selecting sets rmState to ChestMode3.
		/// </summary>
		public void GhostStory2 ()
		{
			if (!isOn2) {
				_gameO.rmState = GameOptions.roomState.ChestMode3;
				isOn2 = true;
				isOn1 = false;
				startGameButton.SetActive (true);
				select2.SetActive (true);
				select1.SetActive (false);
			} else {
				isOn2 = false;
				startGameButton.SetActive (false);
				select2.SetActive (false);
			}
		}

		/// <summary>
		/// The scene name is Room plus (currentRoom + 1), so room 1 means Room2, which matches
		/// FindRoom's objects. Normal mode loads no scene here; it only passes that name to
		/// CxApi.Ads.LoadExperienceAd.
		/// </summary>
		public void NormalButton() {
			ChooseModeOption.SetActive (false);
			sceneIndex = (currentRoom + 1).ToString ();
			GameAnalytics.NewProgressionEvent (GAProgressionStatus.Start, "Room" + sceneIndex);
			GameAnalytics.NewDesignEvent ("Room" + sceneIndex + ":Normal");
			_gameO.myState = GameOptions.gameState.normalMode;

			loadingCircle.SetActive (true);
			ambientSound.GetComponent<AudioSource> ().Stop ();
			CxApi.Ads.LoadExperienceAd ("Room" + (currentRoom + 1).ToString (), true);
		}

		/// <summary>
		/// The VR path shows the instruction panel and waits vrLevelsDelay seconds in StartSceneVR
		/// before loading the room asynchronously.
		/// </summary>
		public void VrButton() {
			ChooseModeOption.SetActive (false);
			sceneIndex = (currentRoom + 1).ToString ();
			GameAnalytics.NewProgressionEvent (GAProgressionStatus.Start, "Room" + sceneIndex);
			GameAnalytics.NewDesignEvent ("Room" + sceneIndex + ":VR");
			_gameO.myState = GameOptions.gameState.vrMode;

			loadingCircle.SetActive (true);
			VRInstruction.SetActive (true);
			StartCoroutine (StartSceneVR());
		}

		IEnumerator StartSceneVR()
		{
			yield return new WaitForSeconds (vrLevelsDelay);
			ambientSound.GetComponent<AudioSource> ().Stop ();
			SceneManager.LoadSceneAsync ("Room" + (currentRoom + 1).ToString ());
		}

		public void ChooseModeBackButton() {
			ChooseModeOption.SetActive (false);
			blockAllInput.SetActive (false);
		}

		public void BackButton() {
			AdMobManager.instance.StartRequestingAd();
			SceneManager.LoadScene("MenuVR");
		}
		/// <summary>
		/// Opens the mode chooser and blocks the rest of the menu until ChooseModeBackButton or a
		/// mode button hides it.
		/// </summary>
		public void StartButton() {
			ChooseModeOption.SetActive (true);
			blockAllInput.SetActive (true);
		}

		/// <summary>
		/// The countdown texts are cleared first. The level then advances only when FlagUnlock
		/// equals GhostLevels and GhostLevels is below 11. Resetting FlagUnlock to 0 keeps the next
		/// frame from advancing again, since GhostLevels is then at least 1.
		/// </summary>
		void UnlockNextLevel() 
		{
			timer1.GetComponent<Text> ().text = string.Empty;
			timer2.GetComponent<Text> ().text = string.Empty;
			timer3.GetComponent<Text> ().text = string.Empty;
			timer4.GetComponent<Text> ().text = string.Empty;
			timer5.GetComponent<Text> ().text = string.Empty;

			if (PlayerPrefs.GetInt ("FlagUnlock") == PlayerPrefs.GetInt ("GhostLevels") && PlayerPrefs.GetInt ("GhostLevels") < 11)
			{
				PlayerPrefs.SetInt ("FlagUnlock", 0);
				PlayerPrefs.SetInt ("GhostLevels", PlayerPrefs.GetInt ("GhostLevels") + 1);

				PlayerPrefs.SetInt ("FlagStartTimer", 0);

				// An even new count starts a new room, so the view slides right. For example,
				// going from 3 to 4 moves room 1 to room 2 when room 1 is on view. An odd count
				// stays on its room and re-runs Lock to open the second story.
				if (PlayerPrefs.GetInt ("GhostLevels") % 2 == 0) 
				{					
					ArrowRight ();
				} 
				else 
				{ 
					currentRoom = PlayerPrefs.GetInt ("GhostLevels") / 2;
					FindRoom ();
					Lock ();
				}
			}
		}

		void Update()
		{			
			// This is the current Unix time in whole seconds. TimeWanted is subtracted from it
			// directly, so both are in seconds.
			System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
			int cur_time = (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;

			// Once more than 23 hours (82800 s) have passed, UnlockNextLevel is called on every
			// frame.
			if ((cur_time - PlayerPrefs.GetInt ("TimeWanted")) > (3600 * 23))
			{
				UnlockNextLevel ();
			}
			else
			{
				// The countdown runs from 22:59:59 as hours:minutes:seconds, with each part
				// zero-padded below 10. For example, 3725 s elapsed (1 h 2 min 5 s) shows
				// 21:57:54.
				if ((22 - ((cur_time - PlayerPrefs.GetInt ("TimeWanted")) / 60 / 60)) < 10) 
				{
					timer1.GetComponent<Text> ().text = "0" + (22 - ((cur_time - PlayerPrefs.GetInt ("TimeWanted")) / 60 / 60)).ToString ("F0");
				} 
				else 
				{
					timer1.GetComponent<Text> ().text = (22 - ((cur_time - PlayerPrefs.GetInt ("TimeWanted")) / 60 / 60)).ToString ("F0");
				}

				if ((59 - ((cur_time - PlayerPrefs.GetInt ("TimeWanted")) / 60 % 60)) < 10) 
				{
					timer2.GetComponent<Text> ().text = "0" + (59 - ((cur_time - PlayerPrefs.GetInt ("TimeWanted")) / 60 % 60)).ToString ("F0");
				} 
				else 
				{
					timer2.GetComponent<Text> ().text = (59 - ((cur_time - PlayerPrefs.GetInt ("TimeWanted")) / 60 % 60)).ToString ("F0");
				}

				if ((59 - ((cur_time - PlayerPrefs.GetInt ("TimeWanted")) % 60 % 60)) < 10) 
				{
					timer3.GetComponent<Text> ().text = "0" + (59 - ((cur_time - PlayerPrefs.GetInt ("TimeWanted")) % 60 % 60)).ToString ("F0");
				} 
				else 
				{
					timer3.GetComponent<Text> ().text = (59 - ((cur_time - PlayerPrefs.GetInt ("TimeWanted")) % 60 % 60)).ToString ("F0");
				}

				timer4.GetComponent<Text> ().text = ":";
				timer5.GetComponent<Text> ().text = ":";

				// The notification is scheduled once per menu instance, for now plus 23 minus the
				// whole hours already elapsed. Its id 4 is not the hint-hand id 5, so receiving it
				// sets GameOptions.activateHintHand to false.
				if (flagNotification)
				{
					UTNotifications.Manager.Instance.ScheduleNotification(System.DateTime.Now.AddHours(23 - ((cur_time - PlayerPrefs.GetInt ("TimeWanted")) / 60 / 60)),
						"Haunted rooms",
						"New ghost quest unlocked!", 4, null, "Rabbit mountain"); //notification for unlocked level

					flagNotification = false;
				}
			}

			// Escape first closes the mode chooser. Otherwise, unless a room is already loading,
			// it returns to MenuVR the same way BackButton does.
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				if (ChooseModeOption.activeSelf)
				{
					ChooseModeOption.SetActive (false);
				}
				else if (!loadingCircle.activeSelf)
				{
					AdMobManager.instance.StartRequestingAd();
					SceneManager.LoadScene("MenuVR");
				}
			} 
		}
	}
}
