using UnityEngine;
using UnityEngine.UI;

public class BuildVersion : MonoBehaviour
{
	void Start ()
	{
        // Shows the application identifier, not a version number.
        transform.gameObject.GetComponent<Text>().text = Application.identifier;
	}
}
