using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using EGO;


namespace BehaviorDesigner.Runtime.Tasks.EGO
{
    /// <summary>
    /// Behavior tree action that checks the current game mode against three inspector flags, one
    /// for VR, one for normal and one for TV. Several flags can be set so that one task accepts
    /// more than one mode.
    /// </summary>
    [TaskCategory("EGO")]
    [TaskDescription("Check game mode vr/normal")]
    public class CheckMode : Action
    {
        GameOptions _gameO;

        public bool VR;
        public bool normal;
        public bool TV;

        public override void OnStart()
        {
            // Found once per run, so OnUpdate uses the GameOptions object that was present when
            // the task started.
            _gameO = Object.FindObjectOfType<GameOptions>();
        }

        public override TaskStatus OnUpdate()
        {
            // Each mode succeeds only when its own flag is set; for example, normal mode with only
            // VR ticked returns Failure.
            if (_gameO.myState == GameOptions.gameState.vrMode)
            {
                if (VR == true)
                {
                    return TaskStatus.Success;
                }
                else {
                    return TaskStatus.Failure;
                }

            }
            else if (_gameO.myState == GameOptions.gameState.normalMode) {
                if (normal == true)
                {
                    return TaskStatus.Success;
                }
                else {
                    return TaskStatus.Failure;
                }

            }
            else if (_gameO.myState == GameOptions.gameState.tvMode) {
                if (TV == true)
                {
                    return TaskStatus.Success;
                }
                else {
                    return TaskStatus.Failure;
                }

            }
            else {
                // Any state outside the three handled modes returns Failure, whatever the flags
                // say.
                return TaskStatus.Failure;
            }


        }

        public override void OnReset()
        {
        }
    }
}
