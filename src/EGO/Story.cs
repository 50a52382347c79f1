using UnityEngine;
using System.Collections;

using UnityEngine.SceneManagement;

namespace EGO
{

public class Story : MonoBehaviour {

    GameOptions _gameO;
    CameraManager _cm;

	void Awake(){
        _gameO = GameObject.FindObjectOfType<GameOptions>();
        _cm = GameObject.FindObjectOfType<CameraManager>();
		
	}

	void Start () {

        // The story runs only in build scene index 3 while the room state is ChestMode1.
        if (SceneManager.GetActiveScene().buildIndex == 3 && _gameO.rmState == GameOptions.roomState.ChestMode1)
        {
            Story1();
        }
	}

    public void Story1()
    {
        StartCoroutine(WaitForStory1());
    }

    /// <summary>
    /// Only waits three seconds; nothing follows the wait.
    /// </summary>
    IEnumerator WaitForStory1()
    {

        yield return new WaitForSeconds(3.0f);

    }


}

}
