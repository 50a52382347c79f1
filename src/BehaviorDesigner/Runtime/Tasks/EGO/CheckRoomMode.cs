using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;


using EGO;

namespace BehaviorDesigner.Runtime.Tasks.EGO
{
    /// <summary>
    /// Behavior tree action that succeeds when the room state in GameOptions matches the selected
    /// mode. Each enum value pairs with one roomState value.
    /// </summary>
    [TaskCategory("EGO")]
    [TaskDescription("Check room mode ChestMode1/ghost")]
    public class CheckRoomMode : Action
    {
        /// <summary>
        /// Selects which room state counts as a match; each case in OnUpdate compares against
        /// exactly one roomState value.
        /// </summary>
        public ChooseRoomMode type;
        GameOptions _gameO;

        public enum ChooseRoomMode
        {
            ChestMode1,
            ChestMode2,
            ChestMode3,
            /// <summary>
            /// Matches roomState.resumeMode, not a state with the same name.
            /// </summary>
            resume
        }

        public override void OnStart()
        {
            // Looked up once when the task starts and then reused on each tick.
            _gameO = Object.FindObjectOfType<GameOptions>();
        }

        public override TaskStatus OnUpdate()
        {
            // Each case returns Success only when rmState equals its paired state; for example,
            // ChestMode2 fails while rmState is ChestMode1.
            switch (type)
            {
                case ChooseRoomMode.ChestMode1:
                    if (_gameO.rmState == GameOptions.roomState.ChestMode1) {
                        return TaskStatus.Success;
                    }
                    else { 
                    return TaskStatus.Failure;
                    }
                case ChooseRoomMode.ChestMode2:
                    if (_gameO.rmState == GameOptions.roomState.ChestMode2)
                    {
                        return TaskStatus.Success;
                    }
                    else
                    {
                        return TaskStatus.Failure;
                    }
                case ChooseRoomMode.ChestMode3:
                    if (_gameO.rmState == GameOptions.roomState.ChestMode3)
                    {
                        return TaskStatus.Success;
                    }
                    else
                    {
                        return TaskStatus.Failure;
                    }
                case ChooseRoomMode.resume:
                    if (_gameO.rmState == GameOptions.roomState.resumeMode)
                    {
                        return TaskStatus.Success;
                    }
                    else
                    {
                        return TaskStatus.Failure;
                    }
               
                // Only reached by a type value outside the four enum members, for example an
                // integer cast to the enum.
                default:
                    Debug.Log("Error - choose another mode");
                    return TaskStatus.Failure;
            }
        }

        public override void OnReset()
        {
        }
    }
}
