/*
 * Turns player input into interactions with scene objects, in two modes read from GameOptions. In
 * normal mode a short touch counts as a tap and its ray starts at the touch point. In VR mode a
 * mouse press, or the gaze ray landing on a Hint&Ghost object, taps through the crosshair. Taps
 * end in OnTap, which raycasts, climbs from the hit object to the nearest ObjectInteraction and
 * calls Interact. It then sets afterTap, which pauses gaze and crosshair triggers for 1.8 seconds.
 * A loading indicator under the Canvas marks gazed-at selectable objects, and the crosshair is
 * shown or hidden when the mode changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;
using BehaviorDesigner.Runtime;
using UnityEngine.EventSystems;

namespace EGO {

	public class InputManager : MonoBehaviour {

		GameManager _gm;
		CameraManager _cm;
		GameOptions _gameO;
		UiManager _uiM;

		/// <summary>
		/// Applied only to the first VR gaze cast and the first cast in OnTap; every other cast
		/// hits all layers.
		/// </summary>
		public LayerMask cameraLayerMask;
		public GameObject Crosshair;
		GameObject loading;
		public static bool isPointingEnemy = false;
		public Transform crossTransform;
		[HideInInspector]
		public Vector3 clickPosition;
		private Camera vrCamera;

		Vector3 pointPosition;
		RaycastHit hitInfo;
		Ray cameraRay;

		/// <summary>
		/// Screen position where the first touch began, compared with the release position to tell
		/// a tap from a drag.
		/// </summary>
		float touchPositionX;
		float touchPositionY;
		float releasePositionX;
		float releasePositionY;
		float touchDifferenceX;
		float touchDifferenceY;

		[HideInInspector]
		public bool afterTap = false; // coroutine time for dialogs
		EventSystem eventsystem;

		float lastClickTime = 0;

		void OnEnable()
		{
			// Subscribed only while enabled, so a mode change calls SetUpCrosshair and the handler
			// is removed before the object is disabled.
			GameOptions.changeModeAction += SetUpCrosshair;
		}
		
		void OnDisable()
		{
			GameOptions.changeModeAction -= SetUpCrosshair;
		}

		/// <summary>
		/// Looks up the managers once; Update and OnTap dereference them every frame or tap, so
		/// each must exist in the scene.
		/// </summary>
		void Start() {
			_uiM = FindObjectOfType<UiManager> ();
			afterTap = false;

			_gameO = FindObjectOfType<GameOptions>();
			_gm = FindObjectOfType<GameManager>();
			_cm = FindObjectOfType<CameraManager>();
			eventsystem = FindObjectOfType<EventSystem>();

			vrCamera = CoreX.CxApi.VR.GetVRCamera();

			SetUpCrosshair ();
		}

		/// <summary>
		/// Redraws the inventory icons, then shows the crosshair only in VR mode and hides it in
		/// normal mode; any other state leaves it unchanged.
		/// </summary>
		public void SetUpCrosshair()
		{
			print ("SET UP CROSSHAIR");
			_uiM.UpdateInventoryUI ();
			if (_gameO.myState == GameOptions.gameState.vrMode) {
				if (Crosshair != null) {
					Crosshair.SetActive (true);
				}
			} else if(_gameO.myState == GameOptions.gameState.normalMode){
				if (Crosshair != null) {
					Crosshair.SetActive (false);
				}
			}

		}

		/// <summary>
		/// Creates the Loading prefab under Canvas at most once: Instantiate names the copy
		/// "Loading(Clone)", the name checked first, so repeated gaze frames do not stack copies.
		/// </summary>
		void InstantiateLoadPick() {
			if (GameObject.Find("Canvas").gameObject.transform.Find("Loading(Clone)") == null)
			{
				loading = Instantiate(Resources.Load<GameObject>("Loading"));
				loading.transform.SetParent(GameObject.Find("Canvas").transform);
				loading.transform.localPosition = Vector3.zero;
				loading.transform.rotation = new Quaternion(0.0f, 0.0f, 0.0f, 0.0f);
				loading.transform.localScale = Vector3.one;
			}
		}

		void SetCrosshairHand() {
			if (Crosshair != null) {
				Crosshair.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Hand_Icon");
			}
		}

		void SetCrosshairEye() {
			if (Crosshair != null) {
				Crosshair.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Eye_Icon");
			}
		}

		void SetCrosshairNormal(){

			if (Crosshair != null) {
				Crosshair.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Dot");
			}
		}

		/// <summary>
		/// Runs in most frames with nothing to remove, so the existence check keeps those calls
		/// from doing anything.
		/// </summary>
		public void DestroyLoadPick() {
			if (GameObject.Find("Canvas").gameObject.transform.Find("Loading(Clone)") != null)
			{
				Destroy(GameObject.Find("Loading(Clone)"));
				print ("Destroy loading");
			}

		}

		/// <summary>
		/// Each tap starts its own timer, so the first timer to finish clears the flag.
		/// </summary>
		public IEnumerator WaitAfterTap()
		{
			yield return new WaitForSeconds (1.8f);
			afterTap = false;
		}

		/// <summary>
		/// Does nothing while GameManager blocks input or the camera is switching; otherwise Escape
		/// leaves the current mode, and taps and gaze are handled per mode.
		/// </summary>
		void Update() {

			// Check for game cannot take input ========================================
			if (_gm.IsAllGameInputBlocked() || _cm.IsSwitching())
				return;

			// Esc- back to menu
			if (Input.GetKeyDown(KeyCode.Escape) && _gameO.myState == GameOptions.gameState.normalMode && !_gameO.disableChangeMode) {
				_gm.OpenMenu();
			}
			else if(Input.GetKeyDown(KeyCode.Escape) && _gameO.myState == GameOptions.gameState.vrMode && !_gameO.disableChangeMode)
			{
				// The state is switched to normal before MenuVR loads, so the next scene starts in
				// normal mode.
				_gameO.myState = GameOptions.gameState.normalMode;
				Debug.Log("ChangeModeToNormal");
				SceneManager.LoadScene ("MenuVR");
			}

			if(_gameO.myState == GameOptions.gameState.vrMode && Input.GetMouseButtonDown(0))
			{
				OnTap();
			}

		
			if (_gameO.myState == GameOptions.gameState.normalMode) {
				if (Input.touchCount > 0) {
					Touch touch = Input.GetTouch(0);
					if (touch.phase == TouchPhase.Began) {
						touchPositionX = Mathf.Abs(Input.GetTouch(0).position.x);
						touchPositionY = Mathf.Abs(Input.GetTouch (0).position.y);
					}
				}



				if (Input.touchCount > 0) {
					Touch touch = Input.GetTouch(0);
					if (touch.phase == TouchPhase.Ended) {
						releasePositionX = Mathf.Abs(Input.GetTouch(0).position.x);
						releasePositionY = Mathf.Abs(Input.GetTouch (0).position.y);
						touchDifferenceX = touchPositionX - releasePositionX;
						touchDifferenceY = touchPositionY - releasePositionY;
	
						// A tap is a touch that ends within 20 pixels of its start on both axes: a
						// touch that began at (100, 200) and ended at (112, 190) gives differences
						// -12 and 10, a tap; a 25-pixel drag on either axis is ignored.
						if (touchDifferenceX < 20 && touchDifferenceY < 20 && touchDifferenceX > -20 && touchDifferenceY > -20) {
							OnTap();
						}
					}
				}
				// In normal mode the crosshair ray also interacts with Hint&Ghost objects without
				// any tap, whenever afterTap is false.
				if(!afterTap){
					// Projecting the crosshair to the screen and back gives a ray from the camera
					// through the crosshair.
					pointPosition = vrCamera.WorldToScreenPoint(crossTransform.position);
					cameraRay = vrCamera.ScreenPointToRay(pointPosition);
					if(Physics.Raycast(cameraRay, out hitInfo,  Mathf.Infinity) && hitInfo.transform.tag == ("Hint&Ghost") && !afterTap)
					{
						ObjectInteraction[] listO = FindInteractions(hitInfo);
						if (listO != null && listO.Length > 0)
						{
						listO[0].Interact(null, hitInfo.point);
						}
					}
				}	
			}

			// The masked cast decides first: a Camera-tagged hit shows the loading indicator.
			// Otherwise an unmasked cast shows the indicator for Selectable objects, taps
			// Hint&Ghost objects at once, and removes the indicator for anything else.
			if(_gameO.myState == GameOptions.gameState.vrMode && _gameO.isGazeOn && !afterTap )
			{
				pointPosition = vrCamera.WorldToScreenPoint(crossTransform.position);
				cameraRay = vrCamera.ScreenPointToRay(pointPosition);
				if (Physics.Raycast(cameraRay, out hitInfo,  Mathf.Infinity, cameraLayerMask))
				{
					if( hitInfo.transform.tag == ("Camera") && !afterTap){
						InstantiateLoadPick();
					}
					else{
						if(Physics.Raycast(cameraRay, out hitInfo,  Mathf.Infinity))
						{
							if( hitInfo.transform.tag == ("Selectable")  && !afterTap){
								InstantiateLoadPick();
							}else
							{
								if( hitInfo.transform.tag == ("Hint&Ghost") && !afterTap){
									OnTap();
								}
								else DestroyLoadPick();
							}
						}
					}
				}
				else
				{
					// With nothing on the masked layers, the unmasked cast alone decides, and a
					// complete miss removes the indicator.
					if( Physics.Raycast(cameraRay, out hitInfo,  Mathf.Infinity))
					{
						if( hitInfo.transform.tag == ("Selectable") && !afterTap){
							InstantiateLoadPick();
						}else
						{
							if( hitInfo.transform.tag == ("Hint&Ghost") && !afterTap){
								OnTap();
							}
							else DestroyLoadPick();
						}
					}
					else DestroyLoadPick();
				}
			}

			else {
		
				// Reached in normal mode and in VR with gaze off: the crosshair returns to the dot
				// unless UiManager reports a selected inventory item, and the loading indicator is
				// removed.
				if(!_uiM.isInventoryItemSelected)
				{
					SetCrosshairNormal ();
				}
				DestroyLoadPick();
			}
	
		}

		/// <summary>
		/// Shared by touch, mouse and gaze taps: normal mode casts from the first touch's screen
		/// point, VR mode from the crosshair.
		/// </summary>
		public void OnTap()
		{
			Debug.Log ("OnTap()");
			DestroyLoadPick();

			if (_gameO.myState == GameOptions.gameState.normalMode)
			{
				clickPosition = Input.GetTouch(0).position;
			
				cameraRay = vrCamera.ScreenPointToRay(clickPosition);
			}
			else
			{
				pointPosition = vrCamera.WorldToScreenPoint(crossTransform.position);
				cameraRay = vrCamera.ScreenPointToRay(pointPosition);
			}

			// Both a masked and an unmasked cast run; an object reached by both is interacted
			// with once.
			ObjectInteraction tapped = null;
			if (Physics.Raycast(cameraRay, out hitInfo,  Mathf.Infinity, cameraLayerMask))
			{
				Debug.Log("CLICK ON 3D object");
				ObjectInteraction[] listO = FindInteractions(hitInfo);
				if (listO != null && listO.Length > 0)
				{
				tapped = listO[0];
				listO[0].Interact(null, hitInfo.point);
				}
			}

			if(Physics.Raycast(cameraRay, out hitInfo,  Mathf.Infinity))
			{
				Debug.Log("CLICK ON 3D object");
				ObjectInteraction[] listO = FindInteractions(hitInfo);
				if (listO != null && listO.Length > 0 && listO[0] != tapped)
				{
				listO[0].Interact(null, hitInfo.point);
				}
			}
			// The pause starts even when neither cast hit anything.
			afterTap = true;
			StartCoroutine (WaitAfterTap());
		}

		/// <summary>
		/// Climbs from the hit transform through its parents and returns all ObjectInteraction
		/// components of the first object that has any, so a hit on a child collider reaches its
		/// parent's component; returns null when no object up to the root has one.
		/// </summary>
		ObjectInteraction[] FindInteractions(RaycastHit hitInfo)
		{
			for (Transform h = hitInfo.transform; h != null; h = h.parent)
			{
				ObjectInteraction[] listOfInteractions = h.gameObject.GetComponents<ObjectInteraction>();
				if (listOfInteractions != null && listOfInteractions.Length > 0)
				{
						return listOfInteractions;
				}
			}
			return null;
		}
	}
}
