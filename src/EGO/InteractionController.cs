/*
 * Sizes this object's BoxCollider for the current game mode, once at Start and again on every
 * GameOptions.changeModeAction while enabled; normal mode gets a 1 x 1.5 x 1 box and VR mode a 0.8
 * cube.
 */
using UnityEngine;
namespace EGO
{
	public class InteractionController : MonoBehaviour 
	{
		private GameOptions _gameO;

		private void OnEnable()
		{
			GameOptions.changeModeAction += SetUpIteractionCollider;
		}

		private void OnDisable()
		{
			GameOptions.changeModeAction -= SetUpIteractionCollider;
		}

		void Awake () 
		{
			_gameO = FindObjectOfType<GameOptions>();
		}

		void Start () 
		{
			SetUpIteractionCollider();
		}


		public void SetUpIteractionCollider()
		{
			if(_gameO.myState.Equals(GameOptions.gameState.normalMode))
			{
				gameObject.GetComponent<BoxCollider>().size = new Vector3(1, 1.5f, 1);
			}

			if(_gameO.myState.Equals(GameOptions.gameState.vrMode))
			{
				gameObject.GetComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 0.8f);
			}
		}
	}
}
