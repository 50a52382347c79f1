/*
 * Places the inventory bar for the current game mode and animates it each frame. Start calls
 * SetUpInventoryPosition, and so does every GameOptions.changeModeAction raised while the
 * component is enabled; in VR mode it hangs the bar's canvas in world space in front of the UI
 * camera, and in normal mode it parents it under the UI object. Update copies the main camera's
 * rotation onto the UI camera, then eases the bar toward a shown or hidden height by look angle in
 * VR or by isInventoryOpen in normal mode.
 */
using UnityEngine;

using UnityEngine.UI;


namespace EGO
{
public class TrackGUI : MonoBehaviour 
{

		public GameObject LookDownForInventory;

		public Camera uiCamera;
		public Camera mainCamera;
        public GameObject popUp;
        public GameObject UI;
        public float speed;

		GameOptions _gameO;
		CameraManager _cm;

		public bool isInventoryOpen;

		GameObject buttonOpenCloseInventory;

		GameObject arrowUp;
		GameObject arrowDown;

		public bool isVR;


		[HideInInspector]
		public Transform InventoryBarPosition;

		private void OnEnable(){
			GameOptions.changeModeAction += SetUpInventoryPosition;
		}

		private void OnDisable(){
			GameOptions.changeModeAction -= SetUpInventoryPosition;
		}

		void Awake(){
			_gameO = GameObject.FindObjectOfType<GameOptions>();
			_cm = GameObject.FindObjectOfType<CameraManager>();
		}

		void Start(){

			arrowUp = GameObject.Find("arrow_up");
			arrowDown = GameObject.Find("arrow_down");

			isInventoryOpen = false;

			buttonOpenCloseInventory = GameObject.Find("OpenCloseInventory").gameObject;

			SetUpInventoryPosition();

			InventoryBarPosition = gameObject.transform;
		}

		public void SetUpInventoryPosition(){

            print("SET UP INVENTORY");

			if(_gameO.myState == GameOptions.gameState.vrMode){
				isVR = true;

				isInventoryOpen = false;

				buttonOpenCloseInventory.SetActive(false);

				// Moving UI to 5000,5000 puts the flat UI far off rather than deactivating it.
				UI.transform.position = new Vector3(5000,5000,0.0f);

				// The bar's grandparent carries the whole inventory; placing it under the UI
				// camera makes it follow the view in VR.
				gameObject.transform.parent.parent.parent = uiCamera.transform;
				gameObject.transform.parent.parent.rotation = uiCamera.transform.rotation;
				gameObject.transform.parent.parent.transform.localPosition = Vector3.zero;

				gameObject.transform.parent.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;

				gameObject.transform.parent.transform.localRotation = new Quaternion(0.0f,0.0f,0.0f,0.0f);
                gameObject.transform.parent.transform.localPosition = new Vector3(0.0f,0.0f,1000.0f);

				gameObject.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(512,600);


             
				gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x,-300.0f,gameObject.transform.localPosition.z);
			
            
            }else if(_gameO.myState == GameOptions.gameState.normalMode){

				isVR = false;
				LookDownForInventory.SetActive(false);

				buttonOpenCloseInventory.SetActive(true);
              
				gameObject.transform.parent.parent.parent = UI.transform;

				UI.transform.position = Vector3.zero;
				gameObject.transform.parent.parent.transform.localRotation = new Quaternion(0.0f,0.0f,0.0f,0.0f);
				gameObject.transform.parent.parent.transform.localPosition = Vector3.zero;



			}

			

		}
	
		
        void trackCamera()
        {

            popUp.transform.rotation = Quaternion.RotateTowards(popUp.transform.rotation, uiCamera.transform.rotation, Time.deltaTime * 300);

        }

		/// <summary>
		/// The argument is ignored; each call flips isInventoryOpen.
		/// </summary>
		public void OpenCloseInventory(bool OpenClose){

			isInventoryOpen = !isInventoryOpen;
		}



		void Update()
		{

			

			uiCamera.transform.rotation = mainCamera.transform.rotation;
            if (_gameO.myState == GameOptions.gameState.vrMode)
            {

				Vector3 angles = uiCamera.transform.eulerAngles;

				// eulerAngles.x runs 0 to 360 with positive values pitching down, so a 60 degree
				// downward look shows the bar while an upward look near 350 does not; an open
				// inventory forces it shown.
				if((angles.x > 40.0f && uiCamera.transform.eulerAngles.x < 90.0f) || isInventoryOpen ){

					// Parenting under UI detaches the bar from the camera, so it stays put while
					// shown.
					gameObject.transform.parent.parent.parent = UI.transform;

					// Lerp by speed*deltaTime moves a fraction of the remaining distance each
					// frame, e.g. speed 5 at 60 fps covers about 8 percent per frame, so the bar
					// eases in rather than snapping.
					gameObject.transform.localPosition = Vector3.Lerp(gameObject.transform.localPosition, new Vector3(0.0f,-350.0f,0.0f), speed*Time.deltaTime);

					LookDownForInventory.SetActive(false);


				}else{
					gameObject.transform.parent.parent.parent = uiCamera.transform;
					gameObject.transform.parent.parent.rotation = uiCamera.transform.rotation;
					gameObject.transform.localPosition = Vector3.Lerp(gameObject.transform.localPosition, new Vector3(0.0f,-1000f,0.0f), speed*Time.deltaTime);
				
				}


			}


            if(_gameO.myState == GameOptions.gameState.normalMode)
            {

                // Normal mode: open slides to y -300 with the down arrow, closed to -420 with the
                // up arrow.
                if (isInventoryOpen)
                {
                   if(buttonOpenCloseInventory.GetComponent<Image>() != null)buttonOpenCloseInventory.GetComponent<Image>().sprite = arrowDown.GetComponent<Image>().sprite;

					gameObject.transform.localPosition = Vector3.Lerp(gameObject.transform.localPosition, new Vector3(0.0f, -300.0f, 0.0f), speed * Time.deltaTime);
                }
                else
                {
					if(buttonOpenCloseInventory.GetComponent<Image>() != null)buttonOpenCloseInventory.GetComponent<Image>().sprite = arrowUp.GetComponent<Image>().sprite;
					gameObject.transform.localPosition = Vector3.Lerp(gameObject.transform.localPosition, new Vector3(0.0f, -420f, 0.0f), speed * Time.deltaTime);


                }

             


            }


        }


	}

}
