/*
 * Fills a gaze loading bar at speed percent per second. Once currentAmount reaches 100, it calls
 * InputManager.OnTap and destroys this object, so each instance taps once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
namespace EGO
{
	public class PickLoading : MonoBehaviour
	{
		private InputManager _im;
		private GvrPointerInputModule _gim;
		private GvrGaze _gvrGaze;
		public Transform LoadingBar;


		[SerializeField] private float currentAmount;
		[SerializeField] private float speed;
		private EventSystem eventSystem;


		void Start()
		{
      		_gim = FindObjectOfType<GvrPointerInputModule>();
			_gvrGaze = FindObjectOfType<GvrGaze>();
			_im = FindObjectOfType<InputManager>();
			eventSystem = FindObjectOfType<EventSystem>();

		}

		void Update()
		{
			if (currentAmount < 100 )
			{
				currentAmount += speed * Time.deltaTime;
			}
			else
			{
				Debug.Log("PickLoading TAP WHEN LOAD ON 3D OBJECT");
				_im.OnTap();
				Destroy(gameObject);

			}
			// fillAmount expects a value from 0 to 1, so the percentage is divided by 100.
			LoadingBar.GetComponent<Image>().fillAmount = currentAmount / 100;
		}

	}

}
