/*
 * Holds the game-wide settings that other scripts find with FindObjectOfType, then read or change:
 * premium and touch flags, the ghostbusters toggle, room and game mode, and hint and mute
 * switches. Awake starts the notification manager, applies Mute to the audio listener, can force
 * the unlock count to 4, and keeps the first instance alive across scene loads. While enabled, it
 * listens for notifications and sets activateHintHand from each notification's id. HintHandManager
 * reads that flag later.
 */
using EGO;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Rewired;
using CoreX;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Immersv;
using UTNotifications;

//The GameOptions class
namespace EGO {
	public class GameOptions : MonoBehaviour {
		
		/// <summary>
		/// Raises the static changeModeAction event; the null check skips the call when no one has
		/// subscribed.
		/// </summary>
		public void OnClickChangeMode() {
			if (changeModeAction != null) {
				changeModeAction();
			}
		}
		public delegate void ChangeModeAction();
		public static event System.Action changeModeAction;

		public enum roomState {ChestMode1, ChestMode2, ChestMode3, resumeMode};
		public enum gameState {none, normalMode, vrMode, tvMode};

		public bool isPremium;
		public bool UnlockLevels;
		public bool ghostBustersEnable;
		public bool touchVersion; //Is true only in the sell version, false in testing etc
		public int levelsToUnlock;
		[HideInInspector]public bool disableChangeMode;
		[HideInInspector]public bool clearMissingObjects = false;
		public bool activateHintHand;
		[HideInInspector]public bool flagNotLastLevel;
				
		public bool isGazeOn = true;
		
		public roomState rmState;
		public gameState myState;
		
		public bool isHintOn; //Debug for infinity hints
		
		public bool Mute; //Mute the game	
		public bool isPaused;

		private static GameOptions _instance; 
		
		private string notificationHintHandText;
		private int randomNotification;
		
		private Compass compass;
		void OnEnable()
		{
			// The handlers are added in OnEnable and removed in OnDisable, so a disabled instance
			// stops getting callbacks.
			UTNotifications.Manager.Instance.OnNotificationsReceived += Manager_Instance_OnNotificationsReceived;
			UTNotifications.Manager.Instance.OnNotificationClicked += Manager_Instance_OnNotificationClicked;
		}

		void OnDisable()
		{
			UTNotifications.Manager.Instance.OnNotificationsReceived -= Manager_Instance_OnNotificationsReceived;
			UTNotifications.Manager.Instance.OnNotificationClicked -= Manager_Instance_OnNotificationClicked;
		}

		void Manager_Instance_OnNotificationsReceived(IList<ReceivedNotification> receivedNotifications)
		{
			// Each notification overwrites activateHintHand, so only the last id in a batch
			// decides it. For example, ids 5 then 4 leave it false.
			foreach (var notification in receivedNotifications)
			{
				Debug.Log(notification.text + " received/triggered");

				if (notification.id == 5) // notification for hint hand
				{
					activateHintHand = true;
					Debug.Log("recieve notification for hint hand");
				}
				else // if user got another notification
				{
					activateHintHand = false;
					Debug.Log ("_gameO.activateHintHand = false;");
				}
					
			}
			Debug.Log(receivedNotifications);
			Debug.Log("recieve notification");
		}
		void Manager_Instance_OnNotificationClicked(ReceivedNotification notification)
		{
			Debug.Log(notification.text);
			Debug.Log("click on  notification");
		}


		void Awake()
		{
			activateHintHand = false;
			UTNotifications.Manager.Instance.Initialize(true);
			// AudioListener.pause stops all game audio, so Mute set in the Inspector silences the
			// game from the start.
			AudioListener.pause = Mute; 
			
			if(!SystemInfo.supportsGyroscope)
			{
				Debug.Log("*************** GYROSCOPE false *************");
			}
			else if (SystemInfo.supportsGyroscope)
			{
				Debug.Log("*************** GYROSCOPE true *************");
			}
			
			if (UnlockLevels == true)
			{
				// This overwrites any saved progress with 4 on every Awake while UnlockLevels is
				// set.
				PlayerPrefs.SetInt("LevelsUnlocked", 4);
			}
						
			// The first instance becomes the static _instance; any later copy, such as one in a
			// reloaded scene, destroys its own GameObject.
			if(!_instance)
			{
				_instance = this;
			}
			
			else
			{
				Destroy(gameObject);
			}
			
			DontDestroyOnLoad(gameObject);
		}
		
	}
}
