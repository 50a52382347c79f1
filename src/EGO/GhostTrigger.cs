/*
 * Waits until the object first becomes visible to a camera, then waits delayTime seconds more. It
 * sets the Animator's ShowGhost flag and plays the AudioSource if there is one. Finally it removes
 * this component, so the reveal happens only once.
 */
using System.Collections;
using UnityEngine;

namespace EGO {

	public class GhostTrigger : MonoBehaviour {

		public float delayTime;

		void OnBecameVisible()
		{
			StartCoroutine (WaitForAnimation());
		}

		IEnumerator WaitForAnimation()
		{			
			yield return new WaitForSeconds (delayTime);

			gameObject.GetComponent<Animator>().SetBool("ShowGhost", true);

			if (gameObject.GetComponent<AudioSource> () != null) 
			{
				gameObject.GetComponent<AudioSource>().Play();
			}

			Destroy (gameObject.GetComponent<GhostTrigger> ());
		}
	}
}
