/*
 * Behavior tree action that empties the saved list for one room, or for all six, in the
 * SaveProgress singleton. After clearing, it calls SaveRooms so the change is persisted and not
 * just held in memory. Every enum value clears and then returns Success.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

using EGO;

namespace BehaviorDesigner.Runtime.Tasks.Basic
{
    [TaskCategory("Basic")]
    [TaskDescription("Clear save for room")]
    public class ClearSave : Action
    {
        public ChooseRoom type;

        public enum ChooseRoom
        {
            Room1,
            Room2,
            Room3,
            Room4,
            Room5,
            Room6,
            /// <summary>
            /// Empties all six room lists at once and saves only once afterwards.
            /// </summary>
            clearAll
        }
        public override TaskStatus OnUpdate()
        {

            switch (type)
            {
                case (ChooseRoom.Room1):
                    // Clear comes before SaveRooms; in the other order the data that was saved
                    // would still hold the old entries.
                    SaveProgress.instance.saveRooms.Room1.Clear();
                    SaveProgress.instance.SaveRooms();
                    return TaskStatus.Success;
                case (ChooseRoom.Room2):
                    SaveProgress.instance.saveRooms.Room2.Clear();
                    SaveProgress.instance.SaveRooms();
                    return TaskStatus.Success;
                case (ChooseRoom.Room3):
                    SaveProgress.instance.saveRooms.Room3.Clear();
                    SaveProgress.instance.SaveRooms();
                    return TaskStatus.Success;
                case (ChooseRoom.Room4):
                    SaveProgress.instance.saveRooms.Room4.Clear();
                    SaveProgress.instance.SaveRooms();
                    return TaskStatus.Success;
                case (ChooseRoom.Room5):
                    SaveProgress.instance.saveRooms.Room5.Clear();
                    SaveProgress.instance.SaveRooms();
                    return TaskStatus.Success;
                case (ChooseRoom.Room6):
                    SaveProgress.instance.saveRooms.Room6.Clear();
                    SaveProgress.instance.SaveRooms();
                    return TaskStatus.Success;
                    
                // All six lists are cleared first so that the single SaveRooms call writes every
                // empty list together.
                case (ChooseRoom.clearAll):
                    SaveProgress.instance.saveRooms.Room1.Clear();
                    SaveProgress.instance.saveRooms.Room2.Clear();
                    SaveProgress.instance.saveRooms.Room3.Clear();
                    SaveProgress.instance.saveRooms.Room4.Clear();
                    SaveProgress.instance.saveRooms.Room5.Clear();
                    SaveProgress.instance.saveRooms.Room6.Clear();
                    SaveProgress.instance.SaveRooms();
                    return TaskStatus.Success;
                   
            }

            // Only reached for a type value outside the enum, since every named case returns.
            return TaskStatus.Failure;
        }

        public override void OnReset()
        {

        }

    }
}
