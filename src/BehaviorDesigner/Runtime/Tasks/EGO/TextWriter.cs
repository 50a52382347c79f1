/*
 * Behavior Designer action that types fullText into a label one character per countdown, holds the
 * finished line, then hides it and succeeds. While it runs it keeps GameOptions.disableChangeMode
 * set and, in VR mode, hides the crosshair; OnStart clears the one-shot sound flag and saves delay
 * as the reload value for each character.
 */
using UnityEngine;
using EGO;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine.UI;

namespace BehaviorDesigner.Runtime.Tasks.EGO
{
	public class TextWriter : Action
	{
		public float delay;

		private string currentText = string.Empty;
		public string fullText;

		GameObject numberAnimationText;
		GameObject numberAnimationImage;
	    GameOptions _gameO; 
        GameObject crosshair;
		AudioSource audioSource;

		int i;
		float resetDelay;
		private float delayWhenDone = 2f;
        
		bool soundFlag;


		public override void OnStart()
	    {

		soundFlag = false;

        _gameO  = GameObject.FindObjectOfType<GameOptions>();

		resetDelay = delay;

		numberAnimationText = GameObject.Find("NumberAnimationText");
		numberAnimationImage = GameObject.Find("NumberAnimationImage");
		crosshair = GameObject.Find("Crosshair");
		audioSource = GameObject.Find("NumberAnimationImage").GetComponent<AudioSource>();
		}

		public override TaskStatus OnUpdate()
		{

			// Length+1 reveals run from the empty prefix to the full string: for "Hi", i takes 0,
			// 1 and 2, showing "", "H" and "Hi".
			if(i<fullText.Length+1){

				// A character is shown once the countdown falls to 0.5 rather than 0, so each one
				// waits about delay minus 0.5 seconds, and any delay at or below 0.5 shows one
				// character per tick.
				if(delay<=0.5f){

                    if(_gameO.myState == GameOptions.gameState.vrMode){
                        crosshair.SetActive(false);
                    
                    }

              		if(!soundFlag){
              			soundFlag = true;
              			audioSource.Play();

              		}

					numberAnimationImage.transform.localPosition = Vector3.zero;

					currentText = fullText.Substring(0,i);

					numberAnimationText.GetComponent<Text>().text = currentText;

					numberAnimationImage.GetComponent<Image>().color = new Color32(255,255,255,255);

					i++;

					delay = resetDelay;
				}

				else{
					delay -= Time.deltaTime;
				}

				_gameO.disableChangeMode = true;

				return TaskStatus.Running;

			}

			else {
				

				// Counting delayWhenDone from 2 down to 0.3 holds the finished text for roughly
				// 1.7 seconds.
				if(delayWhenDone<=0.3f){

                    if (_gameO.myState == GameOptions.gameState.vrMode)
                    {
                        crosshair.SetActive(true);

                    }

					numberAnimationImage.transform.localPosition = new Vector3(0,1500,0);

					numberAnimationImage.GetComponent<Image>().color = new Color32(255,255,255,0);

					currentText = string.Empty;

					i = 0;

					_gameO.disableChangeMode = false;

					delayWhenDone = 2f;

					audioSource.Stop();

					return TaskStatus.Success;

				}else{
					delayWhenDone-=Time.deltaTime;

					return TaskStatus.Running;
				}




			}

			
		}

		public override void OnReset()
		{
			delayWhenDone = 2f;
		}

	}

}
