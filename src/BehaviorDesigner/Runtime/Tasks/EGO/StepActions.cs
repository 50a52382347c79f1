/*
 * Behavior Designer action that, in VR mode only, shows or fades one chosen step through the
 * scene's StepsManager and succeeds in the same tick. Outside VR mode it succeeds without changing
 * any step.
 */
using UnityEngine;

using EGO;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.EGO
{
	[TaskCategory("EGO")]
	[TaskDescription("Fadeout selected steps")]
	public class StepActions : Action
	{
		public enum StepOptions {TurnOff, TurnOn}
		public StepOptions _myStepOption;
		public GameObject step;


		StepsManager _stepsManager;
		GameOptions _gameOptions;

		public override void OnStart()
		{
			_stepsManager = GameObject.FindObjectOfType<StepsManager>();
			_gameOptions = GameObject.FindObjectOfType<GameOptions>();
		}

		public override TaskStatus OnUpdate()
		{

			if(_gameOptions.myState == GameOptions.gameState.vrMode){


				switch(_myStepOption){
				case StepOptions.TurnOn:
					_stepsManager.TurnOnOneStep(step);
                    return TaskStatus.Success;
                case StepOptions.TurnOff:
					// Turning every step on first means TurnOff leaves the chosen step as the only
					// faded one, rather than adding to faded steps left from earlier.
					_stepsManager.TurnOnAllStepps();
					_stepsManager.TurnOffOneStep(step);
					return TaskStatus.Success;
                default:
					Debug.Log("Wrong StepOption");
					return TaskStatus.Failure;
				}


			}else{
				return TaskStatus.Success;
			}

		}

		public override void OnReset()
		{

		}

	}

}
