/*
 * Shows ghostAttack2 0.1 s after this renderer becomes visible; with no guard, every return into
 * view schedules this again.
 */
using UnityEngine;

namespace EGO
{
	public class NightmareGhostActivator : MonoBehaviour 
	{
		public GameObject ghostAttack2;

		void OnBecameVisible () 
		{
			Invoke("ActivateGhost", 0.1f);
		}

		void ActivateGhost ()
		{		
			ghostAttack2.SetActive(true);	
		}

	}

}
