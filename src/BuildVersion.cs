/*
 * Shows the application version in the Text component on the same object when it starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildVersion : MonoBehaviour
{
	void Start ()
	{
        transform.gameObject.GetComponent<Text>().text = Application.version;
	}
}
