/*
 * Drives the StepsFade animator flag on every object tagged Stepps found in Awake, false for the
 * turn-on calls and true for turn-off. Start and each GameOptions.changeModeAction raised while
 * enabled set the flag false for all steps in VR mode and true in normal mode; the public methods
 * change all steps or one.
 */
using UnityEngine;

using EGO;

public class StepsManager : MonoBehaviour {

	GameOptions _gameOptions;

	GameObject[] stepps;

	void Awake(){
		_gameOptions = GameObject.FindObjectOfType<GameOptions>();
		// Only steps tagged when Awake runs are included; steps spawned later are not affected.
		stepps = GameObject.FindGameObjectsWithTag("Stepps");
	}

	void OnEnable(){
		GameOptions.changeModeAction += SetUpSteps;
	}

	void OnDisable(){
		GameOptions.changeModeAction -= SetUpSteps;
	}

	void Start () {
		SetUpSteps();
	}


    void SetUpSteps()
    {

        foreach (GameObject step in stepps)
        {

            if (_gameOptions.myState == GameOptions.gameState.vrMode)
            {

                step.GetComponent<Animator>().SetBool("StepsFade", false);

            }
            else if (_gameOptions.myState == GameOptions.gameState.normalMode)
            {
                step.GetComponent<Animator>().SetBool("StepsFade", true);
            }

        }

    }


	public void TurnOnAllStepps(){
		
		foreach (GameObject step in stepps) {

			step.GetComponent<Animator>().SetBool("StepsFade",false);

		}

	}
		

	public void TurnOffAllStepps(){

		foreach (GameObject step in stepps) {

			step.GetComponent<Animator>().SetBool("StepsFade",true);

		}

	}


	public void TurnOffOneStep(GameObject s){
        s.GetComponent<Animator>().SetBool("StepsFade",true);
	}


	public void TurnOnOneStep(GameObject s){
        s.GetComponent<Animator>().SetBool("StepsFade",false);
	}
		


}
