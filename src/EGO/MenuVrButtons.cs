/*
 * Runs the room selection menu. Awake reloads the scene if VR is on, refreshes room progress
 * through SaveProgress and collects the lock overlays. Start hides each overlay whose numeric name
 * is within the unlocked count. Each room button stores a scene suffix and opens the choose panel,
 * showing the continue prompt first when that room has saved objects. NormalButton or VrButton
 * then logs analytics, sets the mode on GameOptions and loads "Room" plus the suffix, while the
 * flags decide where Back and Escape lead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;
using DG.Tweening;
using CoreX;
namespace EGO
{
	public class MenuVrButtons : MonoBehaviour 
	{
		public GameObject LoadingCircle;
		public GameObject VRInstruction;
		public GameObject ChoosePanel;
		public GameObject MissingGyro;
		public GameObject ChooseModeOption;
		public GameObject ChooseContinueOption;

		public float vrLevelsDelay;
		public float nightmareLevelsDelay;

		private GameOptions _gameO;
		private GameObject[] lockedLevels;
		/// <summary>
		/// Suffix used for the scene name and analytics ids; for example, "3" loads Room3. It stays
		/// empty until a room button sets it.
		/// </summary>
		private string sceneIndex = string.Empty;//sceneIndex for Histogram
		/// <summary>
		/// True once a continue prompt was shown for the current choice, so backing out of the mode
		/// options returns to that prompt instead of closing the panel.
		/// </summary>
		private bool flagContinueWasOpen;
		/// <summary>
		/// Set by ContinueNo and cleared by ContinueYes; while it is set, the mode buttons ask
		/// GameOptions to clear missing objects.
		/// </summary>
		private bool flagClearMissingObject;

		public AudioSource ambientSound;
		
		void Awake () 
		{

		//Restart scene for VR
			if(CxApi.VR.IsVREnabled())
			{
				Debug.Log("Restart scene");
				CxApi.VR.EnableVR(false, null, null);
                 #pragma warning disable CS0618 // Type or member is obsolete
				SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                  #pragma warning restore CS0618 // Type or member is obsolete
			}

			// Save, load and the first-missing-object check run in this order on the SaveProgress
			// singleton, before any button reads its room lists.
			SaveProgress.instance.SaveRooms();
			SaveProgress.instance.LoadSaveRooms();
			SaveProgress.instance.CheckForFirstMissingObject();

			
			flagClearMissingObject = false;
			flagContinueWasOpen = false;
			_gameO = FindObjectOfType<GameOptions>();
			// FindGameObjectsWithTag returns only active objects, so the overlays are collected
			// here while still active, and Start can deactivate them through this array.
			lockedLevels = GameObject.FindGameObjectsWithTag("LockedLevels");

			DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
			ChoosePanel.SetActive(false);
			MissingGyro.SetActive(false);
		}



		void Start()
		{
			ambientSound.Play();
			print("LEVELSUNLOCKED " + PlayerPrefs.GetInt("LevelsUnlocked"));
			foreach(GameObject s in lockedLevels)
			{
				// Each overlay's name must parse as an integer, or int.Parse throws; with
				// LevelsUnlocked at 4, overlays named 1 to 4 are hidden and those above stay.
				if(int.Parse(s.name)<=PlayerPrefs.GetInt("LevelsUnlocked"))
				{
					s.SetActive(false);
				}
			}
		}

		public void GhostMode()
		{
			LoadingCircle.SetActive(true);
			SceneManager.LoadSceneAsync("GhostMenu");
		}

		#region MainMenu
		public void Chest1Button()
		{
			ChoosePanel.SetActive(true);
			sceneIndex = "1";
			Debug.Log("ROOM1 - button  " + SaveProgress.instance.saveRooms.Room1.Count.ToString());
			// A room with saved objects shows the continue prompt first, while an empty list goes
			// straight to the mode options.
			if(SaveProgress.instance.saveRooms.Room1.Count != 0)
			{
				ChooseContinueOption.SetActive(true);
				flagContinueWasOpen = true;
			}
			else
			{
				ChooseModeOption.SetActive(true);
			}

			// On the touch version, the missing-gyro notice appears alongside the options.
			if(_gameO.touchVersion)
			{
				MissingGyro.SetActive(true);
			}	
		}

		public void Chest2Button()
		{
			ChoosePanel.SetActive(true);
			sceneIndex = "2";
			Debug.Log("ROOM2 - button  " + SaveProgress.instance.saveRooms.Room2.Count.ToString());
			if(SaveProgress.instance.saveRooms.Room2.Count != 0)
			{
				ChooseContinueOption.SetActive(true);
				flagContinueWasOpen = true;
			}
			else
			{
				ChooseModeOption.SetActive(true);
			}

			if(_gameO.touchVersion)
			{
				MissingGyro.SetActive(true);
			}		
		}
		public void Chest3Button()
		{
			ChoosePanel.SetActive(true);
			sceneIndex = "3";
			Debug.Log("ROOM3 - button  " + SaveProgress.instance.saveRooms.Room3.Count.ToString());
			if(SaveProgress.instance.saveRooms.Room3.Count != 0)
			{
				ChooseContinueOption.SetActive(true);
				flagContinueWasOpen = true;
			}
			else
			{
				ChooseModeOption.SetActive(true);
			}

			if(_gameO.touchVersion)
			{
				MissingGyro.SetActive(true);
			}		
		}

		public void Chest4Button()
		{
			ChoosePanel.SetActive(true);
			sceneIndex = "4";
			Debug.Log("ROOM4 - button  " + SaveProgress.instance.saveRooms.Room4.Count.ToString());
			if(SaveProgress.instance.saveRooms.Room4.Count != 0)
			{
				ChooseContinueOption.SetActive(true);
				flagContinueWasOpen = true;
			}
			else
			{
				ChooseModeOption.SetActive(true);
			}

			if(_gameO.touchVersion)
			{
				MissingGyro.SetActive(true);
			}		
		}

		public void Room2Button()
		{
			
			print("MISSING INTEGER ROOM 2 - " + SaveProgress.instance.MissingIntegerRoom2);

			ChoosePanel.SetActive(true);
			sceneIndex = "2";

			if(SaveProgress.instance.saveRooms.Room2.Count != 0)
			{
				ChooseContinueOption.SetActive(true);
				flagContinueWasOpen = true;
			}
			else
			{
				ChooseModeOption.SetActive(true);
			}

			if(_gameO.touchVersion)
			{
				MissingGyro.SetActive(true);
			}	
		}
		public void Room3Button()
		{
			ChoosePanel.SetActive(true);
			sceneIndex = "3";
			if(SaveProgress.instance.saveRooms.Room3.Count != 0)
			{
				ChooseContinueOption.SetActive(true);
				flagContinueWasOpen = true;
			}
			else
			{
				ChooseModeOption.SetActive(true);
			}

			if(_gameO.touchVersion)
			{
				MissingGyro.SetActive(true);
			}				
		}
		public void Room4Button()
		{
			ChoosePanel.SetActive(true);
			sceneIndex = "4";
			if(SaveProgress.instance.saveRooms.Room4.Count != 0)
			{
				ChooseContinueOption.SetActive(true);
				flagContinueWasOpen = true;
			}
			else
			{
				ChooseModeOption.SetActive(true);
			}

			if(_gameO.touchVersion)
			{
				MissingGyro.SetActive(true);
			}				
		}
		public void Room5Button()
		{
			ChoosePanel.SetActive(true);
			sceneIndex = "5";
			if(SaveProgress.instance.saveRooms.Room5.Count != 0)
			{
				ChooseContinueOption.SetActive(true);
				flagContinueWasOpen = true;
			}
			else
			{
				ChooseModeOption.SetActive(true);
			}

			if(_gameO.touchVersion)
			{
				MissingGyro.SetActive(true);
			}				
		}
		public void Room6Button()
		{
			ChoosePanel.SetActive(true);
			sceneIndex = "6";
			if(SaveProgress.instance.saveRooms.Room6.Count != 0)
			{
				ChooseContinueOption.SetActive(true);
				flagContinueWasOpen = true;
			}
			else
			{
				ChooseModeOption.SetActive(true);
			}

			if(_gameO.touchVersion)
			{
				MissingGyro.SetActive(true);
			}				
		}

		/// <summary>
		/// No saved list is checked here, so this always goes straight to the mode options; the
		/// touch version only adds the gyro notice.
		/// </summary>
		public void RoomNightmareButton()
		{
			if(_gameO.touchVersion){
				ChooseModeOption.SetActive(true);
				MissingGyro.SetActive(true);
				ChoosePanel.SetActive(true);
				sceneIndex = "Nightmare";
			}
			else{
				ChooseModeOption.SetActive(true);
				ChoosePanel.SetActive(true);
				sceneIndex = "Nightmare";
			}
		}

		public void NormalButton()
		{
			// Clearing is requested only after the player chose not to continue.
			if(flagClearMissingObject)
			{
				_gameO.clearMissingObjects = true;
			}
			ChoosePanel.SetActive(false);

			//Histogram Progression:Start
			GameAnalytics.NewProgressionEvent (GAProgressionStatus.Start, "Room"+sceneIndex);
			GameAnalytics.NewDesignEvent("Room"+sceneIndex+":Normal");

			// The mode is stored on GameOptions before the scene load starts.
			_gameO.myState = GameOptions.gameState.normalMode;
			LoadingCircle.SetActive(true);
			SceneManager.LoadSceneAsync("Room"+sceneIndex);
		}

		public void VrButton()
		{
			
			if(flagClearMissingObject)
			{
				_gameO.clearMissingObjects = true;
			}
			ChoosePanel.SetActive(false);

			//Histogram Progression:Start
			GameAnalytics.NewProgressionEvent (GAProgressionStatus.Start, "Room"+sceneIndex);
			GameAnalytics.NewDesignEvent("Room"+sceneIndex+":VR");

			_gameO.myState = GameOptions.gameState.vrMode;
			LoadingCircle.SetActive(true);
			VRInstruction.SetActive(true);
			// Unlike NormalButton, the load waits vrLevelsDelay seconds in StartSceneVR while the
			// VR instructions show.
			StartCoroutine(StartSceneVR());
		}

		#endregion
		#region Continue

		IEnumerator StartSceneVR()
		{
			yield return new WaitForSeconds(vrLevelsDelay);
			SceneManager.LoadSceneAsync("Room"+sceneIndex);
		}

	    public void ContinueYes()
	    {
	    	flagClearMissingObject = false;
    		// Resume mode is set on GameOptions right away, and the mode choice still follows.
    		_gameO.rmState = GameOptions.roomState.resumeMode;
	    	ChooseContinueOption.SetActive(false);
	    	ChooseModeOption.SetActive(true);
	    }

	    public void ContinueNo()
	    {
	    	flagClearMissingObject = true;
		    ChooseContinueOption.SetActive(false);
		    ChooseModeOption.SetActive(true);
	  	}

  		public void ContinueBackButton()
	    {
	    	// Clearing the flag means the next room choice starts without a prompt to return to.
	    	flagContinueWasOpen = false;
	    	ChooseContinueOption.SetActive(false);
	        ChoosePanel.SetActive(false);
	    }
		#endregion

		public void BackButton()
		{
			// An ad request is started just before quitting.
			AdMobManager.instance.StartRequestingAd();
			Application.Quit();
		}

		public void ChooseModeBackButton()
		{
			// Back from the mode options returns to the continue prompt if one was shown, and
			// otherwise closes the whole panel.
			if(flagContinueWasOpen){
				ChooseModeOption.SetActive(false);
				ChooseContinueOption.SetActive(true);
			}	
			else{
				ChoosePanel.SetActive(false);
				ChooseModeOption.SetActive(false);
			}
		}


		void Update()
		{

			// While the panel is open, Escape acts like the back buttons; outside it, Escape quits
			// unless LoadingCircle is showing.
			if(Input.GetKeyDown(KeyCode.Escape) && ChoosePanel.activeSelf)
			{
				if(ChooseModeOption.activeSelf && flagContinueWasOpen)
				{
					ChooseModeOption.SetActive(false);
					ChooseContinueOption.SetActive(true);
				}
				else{
					flagContinueWasOpen = false;	
					ChooseContinueOption.SetActive(false);
					ChooseModeOption.SetActive(false);
					ChoosePanel.SetActive(false);
				}
			}
			else if(Input.GetKeyDown(KeyCode.Escape) && !LoadingCircle.activeSelf)
			{	
				Debug.Log("QUIT    ******************");
				Application.Quit();
			}

		}
	}
}
