/*
 * Plays a one-time ghost scare the first time this renderer becomes visible. After 0.1 s it starts
 * the parent's GhostScare animation and the chainsaw sounds, shows blood at 0.5 s and the story
 * overlay at 2 s. Four seconds later it raises LevelsUnlocked to at least 4 and loads the Loading
 * experience ad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CoreX;
namespace EGO
{

	public class NightmareAnimationActivator : MonoBehaviour 
	{
		private CameraManager _cm;
		public GameObject ghostChainsawSounds;
		public GameObject backfaceCull2;
		public GameObject story2;
		public GameObject story2FadeOut;


		void Awake () 
		{
			_cm = FindObjectOfType<CameraManager>();

		}
	

		/// <summary>
		/// Guards OnBecameVisible, which fires again each time the object re-enters view.
		/// </summary>
		bool isActivated;

		void OnBecameVisible () 
		{
			if (isActivated)
				return;
			isActivated = true;
			Invoke("ActivateGhost", 0.1f);
		}


		void ActivateGhost ()
		{
			gameObject.transform.parent.GetComponent<Animator>().SetBool("GhostScare",true);
			ghostChainsawSounds.SetActive(true);
			StartCoroutine(WaitForBlood());
			StartCoroutine(WaitForAnimation());
		
		}

		IEnumerator WaitForBlood()
		{
			yield return new WaitForSeconds(0.5f);
			backfaceCull2.SetActive(true);
		}

		IEnumerator WaitForAnimation()
		{
			yield return new WaitForSeconds(2f);
			story2.SetActive(true);
			story2FadeOut.SetActive(true);
			StartCoroutine(WaitForFade());
		}

		IEnumerator WaitForFade()
		{
			yield return new WaitForSeconds(4f);
			// Values of 4 or less become 4, and higher progress is kept.
			if(PlayerPrefs.GetInt("LevelsUnlocked") <= 4)
			{
				PlayerPrefs.SetInt("LevelsUnlocked",4);
			}

			CxApi.Ads.LoadExperienceAd("Loading", true);
			
		}

	}
}
