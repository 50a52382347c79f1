/*
 * When GameOptions.isHintOn is set, places a HintObject from Resources as a child of this object,
 * at its BoxCollider's center. The hint gets its own BoxCollider, three times this collider's size
 * on each axis, or 0.01 on axes flagged thin. GameOptions is looked up in Awake, so it must exist
 * before Start runs the setup.
 */
using UnityEngine;
using EGO;

namespace EGO{
	
	public class HintController : MonoBehaviour
	{
		GameOptions _gameO;
		
		GameObject hintObject;
		BoxCollider thisGameObjectCollider;
		public bool thinX;
		public bool thinY;
		public bool thinZ;

		float sizeX;
		float sizeY;
		float sizeZ;

		void OnEnable()
		{
		}

		void OnDisable()
		{
		}


		void Awake(){
			
			_gameO = FindObjectOfType<GameOptions> ();
		}
		// Use this for initialization
		void Start ()
		{

			SetUpHintController ();

		}

		public void SetUpHintController ()
		{
			if (_gameO.isHintOn == true)
			{
				hintObject = Instantiate (Resources.Load("HintObject") as GameObject);
				hintObject.transform.parent = gameObject.transform;
					
				thisGameObjectCollider = gameObject.GetComponent<BoxCollider> ();
				
				setSize();
				
				hintObject.transform.localPosition = thisGameObjectCollider.center;
				hintObject.transform.localRotation = new Quaternion (0,0,0,0);
				hintObject.transform.localScale = Vector3.one;
				hintObject.GetComponent<BoxCollider> ().size = new Vector3 (sizeX, sizeY, sizeZ);
			}

		}
		
		/// <summary>
		/// The 0.01 axes make the hint box flat along that axis. For example, size (1, 2, 0.5) with
		/// thinZ gives (3, 6, 0.01).
		/// </summary>
		private void setSize()
		{
			if (thinX == true)
			{
				sizeX = 0.01f;
			}
			else
			{
				sizeX = thisGameObjectCollider.size.x*3;
			}
			if (thinY == true)
			{
				sizeY = 0.01f;
			}
			else
			{
				sizeY = thisGameObjectCollider.size.y*3;
			}
			if (thinZ == true)
			{
				sizeZ = 0.01f;
			}
			else
			{
				sizeZ = thisGameObjectCollider.size.z*3;
			}
		}
	}
}
