/*
 * Runs the main menu. Awake reloads the scene if VR is on, checks the compass on low-end builds
 * and unlocks ghost levels based on PlayerPrefs. Start prepares both experience ads and syncs the
 * mute and gaze icons with GameOptions. The public methods handle buttons for settings, sound,
 * gaze, ads and scene loads, and Escape closes settings or quits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;
using CoreX;

namespace EGO
{
	public class MainMenuButtons : MonoBehaviour 
	{
		private GameOptions _gameO;
		public GameObject loadingCircle;
		public GameObject settings;
		public GameObject mainMenuImage;
		public GameObject soundOffImage;
		public GameObject lookDisableImage;

		public GameObject GhostLevelsLocker;
		public GameObject ghostMode;

		public GameObject blockAllGameInput;

		void Awake()
		{
			_gameO = FindObjectOfType<GameOptions>();

			
			//Restart scene for VR
			if(CxApi.VR.IsVREnabled())
			{
				Debug.Log("Restart scene");
				// VR is switched off and the active scene reloaded, so the menu starts again with
				// VR disabled.
				CxApi.VR.EnableVR(false, null, null);
                 #pragma warning disable CS0618 // Type or member is obsolete
				SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                  #pragma warning restore CS0618 // Type or member is obsolete
			}

			//if device isn't support gyro set up touch events 
			if(CxApi.Settings.HasBuildFlag("LowEnd"))
			{
				// Input stays blocked while the compass starts; CheckForCompass, invoked two
				// seconds later, lifts the block.
				blockAllGameInput.SetActive(true);
				Input.compass.enabled = true;
				Invoke("CheckForCompass", 2f);
			}

			if(PlayerPrefs.GetInt("UnlockGhostLevels") == 1)
			{
				GhostLevelsLocker.SetActive(false);
				ghostMode.SetActive(true);
			}
			else if(PlayerPrefs.GetInt("LevelsUnlocked") == 7 && PlayerPrefs.GetInt("UnlockGhostLevels") != 1)
			{
				// Reached when exactly 7 levels are unlocked and ghost levels are not yet flagged;
				// the flag is saved at once, so the unlock animation plays on this visit only and
				// later runs take the first branch.
				PlayerPrefs.SetInt("UnlockGhostLevels",1);
				PlayerPrefs.SetInt("GhostLevels",2);
				StartCoroutine(UnlockGhostLevels());
			}
		}


		void CheckForCompass()
		{
			Debug.Log("Enable compass??? - " + Input.compass.enabled);
			if(!Input.compass.enabled)
			{
				// A compass still disabled after the two-second wait switches the game to touch
				// controls.
				_gameO.touchVersion = true;
			}

			blockAllGameInput.SetActive(false);
		}


		IEnumerator UnlockGhostLevels()
		{
			// The unlock plays one second after Awake, and its sound is skipped when muted.
			yield return new WaitForSeconds(1f);
			ghostMode.SetActive(true);
			GhostLevelsLocker.GetComponent<Animator>().SetBool("unlock",true);
			if(!_gameO.Mute)
			{
				GhostLevelsLocker.GetComponent<AudioSource>().Play();
			}
		}


		void Start () 
		{
			
			CxApi.Ads.PrepareExperienceAd(PrepareExperienceAdMode.VR);
			CxApi.Ads.PrepareExperienceAd(PrepareExperienceAdMode.Normal);

			soundOffImage.SetActive(_gameO.Mute);
			lookDisableImage.SetActive(!_gameO.isGazeOn);
		}

		public void OpenSettings()
		{
			settings.SetActive(true);
			mainMenuImage.SetActive(false);
		}

		public void CloseSettings()
		{
			settings.SetActive(false);
			mainMenuImage.SetActive(true);
		}

		public void Mute()
		{
			_gameO.Mute = !_gameO.Mute;
			// AudioListener.pause stops all audio, keeping the global pause in step with the mute
			// flag.
			AudioListener.pause = _gameO.Mute;
			soundOffImage.SetActive(_gameO.Mute);
		}

		public void Gaze()
		{
			_gameO.isGazeOn = !_gameO.isGazeOn;
			lookDisableImage.SetActive(!_gameO.isGazeOn);
		}

		public void ChestMode1()
		{
			loadingCircle.SetActive(true);
		    CxApi.Ads.LoadExperienceAd("MenuVR", true);
		}

		public void GhostMode()
		{
			loadingCircle.SetActive(true);
			SceneManager.LoadSceneAsync("GhostMenu");
		}

		public void MoreGames()
		{
			Application.OpenURL("https://store.example/apps/dev?id=0000000000000000000");
		}

		void Update()
		{
			// Escape quits from the menu itself, but while settings are open it only closes them.
			if(Input.GetKeyDown(KeyCode.Escape) && !settings.activeSelf)
			{
				Application.Quit();
			}
			else if(Input.GetKeyDown(KeyCode.Escape) && settings.activeSelf)
			{
				CloseSettings();
			}
		}
	}
}
