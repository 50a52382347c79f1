/*
 * Asks Unity to unload unreferenced assets once, when this component starts.
 */
using UnityEngine;

public class UndloadResources : MonoBehaviour {

	void Start () {
		Resources.UnloadUnusedAssets ();
	}
}
