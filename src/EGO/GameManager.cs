using UnityEngine;
using UnityEngine.SceneManagement;

namespace EGO
{
	/// <summary>
	/// Tells the room scripts whether input is blocked and takes the player back to the room menu.
	/// </summary>
	public class GameManager : MonoBehaviour
	{
		GameOptions _gameO;

		void Awake()
		{
			_gameO = FindObjectOfType<GameOptions>();
		}

		/// <summary>
		/// All input is blocked while the game is paused.
		/// </summary>
		public bool IsAllGameInputBlocked()
		{
			return _gameO.isPaused;
		}

		public void OpenMenu()
		{
			Debug.Log("Open menu");
			SceneManager.LoadScene("MenuVR");
		}
	}
}
