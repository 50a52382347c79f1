/*
 * Shows and aims the hint hand in a room scene. Start decides whether the hand may appear, using
 * the scene's build index and the saved LevelsUnlocked count. It reads from SaveProgress which tag
 * number the missing object carries, and points the hand at it. Update keeps the hand looking at
 * the tagged object and hides the hand once activateHintHand is off or no object has that tag.
 * Build indices 9 and 10 skip the setup.
 */
using UnityEngine;
using EGO;
using UnityEngine.SceneManagement;

public class HintHandManager : MonoBehaviour {
	public GameObject hintHand;

	bool flagDisableHintHand;

	/// <summary>
	/// The tag searched for is this number as a string; it stays 0 when no room case sets it.
	/// </summary>
	int missingObjectInScene;

	GameOptions _gameO;

	void Awake()
	{
		_gameO = FindObjectOfType<GameOptions> ();
	}

	// Use this for initialization
	void Start () {		
		if (SceneManager.GetActiveScene().buildIndex != 10) {
			if (SceneManager.GetActiveScene().buildIndex != 9) {
				// With 2 or fewer unlocked, the hand is allowed only where build index minus 3
				// equals the count. With 4 or more, it is allowed only where build index minus 2
				// equals it. A count of exactly 3 always allows it. For example, a count of 2
				// allows only build index 5.
				if (PlayerPrefs.GetInt ("LevelsUnlocked") <= 2) {
					if (SceneManager.GetActiveScene().buildIndex - 3 != PlayerPrefs.GetInt ("LevelsUnlocked")) {
						flagDisableHintHand = true;
						Debug.Log ("flagDisableHintHand = true");
					} else {
						flagDisableHintHand = false;
					}
				} else if (PlayerPrefs.GetInt ("LevelsUnlocked") >= 4) {
					if (SceneManager.GetActiveScene().buildIndex - 2 != PlayerPrefs.GetInt ("LevelsUnlocked")) {
						flagDisableHintHand = true;
						Debug.Log ("flagDisableHintHand = true");
					} else {
						flagDisableHintHand = false;
					}
				} else {
					flagDisableHintHand = false;
				}

				if (_gameO.activateHintHand == true) {
					if (_gameO.clearMissingObjects == false) {
						// Build indices 3 to 8 read the matching SaveProgress room field. Any
						// other index turns activateHintHand off for the whole game. When
						// clearMissingObjects is set, this lookup is skipped once and the flag is
						// reset.
						switch (SceneManager.GetActiveScene().buildIndex) {
						case 3:
							missingObjectInScene = SaveProgress.instance.MissingIntegerRoom1;
							break;
						case 4:
							missingObjectInScene = SaveProgress.instance.MissingIntegerRoom2;
							break;
						case 5:
							missingObjectInScene = SaveProgress.instance.MissingIntegerRoom3;
							break;
						case 6:
							missingObjectInScene = SaveProgress.instance.MissingIntegerRoom4;
							break;		
						case 7:
							missingObjectInScene = SaveProgress.instance.MissingIntegerRoom5;
							break;
						case 8:
							missingObjectInScene = SaveProgress.instance.MissingIntegerRoom6;
							break;
						default :
							_gameO.activateHintHand = false;
							Debug.Log ("_gameO.activateHintHand = false;");
							Debug.Log ("Error - wrong Room ");
							break;
						}
					} else {
						_gameO.clearMissingObjects = false;
					}
				}
					
				if (_gameO.activateHintHand == true && flagDisableHintHand == false) {
					if (hintHand != null) {
						hintHand.SetActive (true);
					}
				} else {
					if (hintHand != null) {
						hintHand.SetActive (false);
					}
				}
			}
		}
		
		HintHandOnCurrentCamera ();
	}

	void Update()
	{
		if (_gameO.activateHintHand == true && hintHand.activeSelf == true && GameObject.FindGameObjectWithTag (missingObjectInScene.ToString ()) != null) {
			hintHand.transform.LookAt (GameObject.FindGameObjectWithTag (missingObjectInScene.ToString ()).transform.position);
		} else {
			if (hintHand != null) {
				hintHand.SetActive (false);
			}
		}

	}


	/// <summary>
	/// Besides aiming, this turns on particle emission of the target object. It acts only while the
	/// hand is active, so Start calls it after the hand's SetActive.
	/// </summary>
	public void HintHandOnCurrentCamera ()
	{
		if (_gameO.activateHintHand == true) {
			if (SceneManager.GetActiveScene ().buildIndex != 10) {
				if (SceneManager.GetActiveScene ().buildIndex != 9) {
					if (hintHand != null) {
						// As in Update, the hand points only while an object has the missing tag.
						if (hintHand.activeSelf == true && GameObject.FindGameObjectWithTag (missingObjectInScene.ToString ()) != null) {
							hintHand.transform.LookAt (GameObject.FindGameObjectWithTag (missingObjectInScene.ToString ()).transform.position);
							GameObject.FindGameObjectWithTag (missingObjectInScene.ToString ()).GetComponent<ParticleSystem> ().enableEmission = true;
						}
					}
				}
			}
		}
	}
}
