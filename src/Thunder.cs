/*
 * Start and Update are empty, so this component does nothing.
 */
using UnityEngine;

public class Thunder : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
