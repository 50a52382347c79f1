/*
 * Shows a room's best time, read from PlayerPrefs, as hours, minutes and seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowBestTime : MonoBehaviour
{
	private float fTime;

	public string sRoom;

	void Start ()
	{		
		// sRoom is the PlayerPrefs key; a missing key reads as 0 and shows 00:00:00.
		fTime = PlayerPrefs.GetFloat(sRoom);
		Invoke("ShowTime", 0.1f);
	}

	void ShowTime(){
		Debug.Log("show time");
		// The stored value is truncated to whole seconds and split into parts; 3725 gives
		// 3725/3600=1, (3725/60)%60=2 and 3725%60=5, shown as 01:02:05.
		transform.gameObject.GetComponent<Text>().text = "Best time: " + ((int)fTime / 60 / 60 % 60).ToString("00") + ":" + ((int)fTime / 60 % 60).ToString("00") + ":" + ((int)fTime % 60).ToString("00") ;
	}
}
