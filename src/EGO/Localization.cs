/*
 * At Start, sets this object's Text to the entry in TextInitialization's dictionary whose key is
 * dialogText.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EGO
{
	public class Localization : MonoBehaviour 
	{
		public string dialogText;
		void Start () 
		{
			gameObject.GetComponent<Text>().text = TextInitialization.instance.dictionary[this.dialogText];
		}
	}
}
