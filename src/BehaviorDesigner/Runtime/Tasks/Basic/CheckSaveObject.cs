/*
 * Behavior tree action that succeeds when a given number is stored in one of six saved room lists
 * held by the SaveProgress singleton. The selected room picks which list is read, and the list is
 * searched in order for an equal value. An empty list or a list without the value both end in
 * Failure. The task only reads the lists and never changes or saves them.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

using EGO;

namespace BehaviorDesigner.Runtime.Tasks.Basic
{
    [TaskCategory("Basic")]
    [TaskDescription("Check for existing object in save objects PlayerPrefs.")]
    public class CheckSaveObject : Action
    {
        /// <summary>
        /// Picks which of the six saveRooms lists is searched; each enum value maps to the list
        /// with the same name.
        /// </summary>
        public ChooseRoom type;
        /// <summary>
        /// Value compared with ==; with Room2 holding [3, 7], a value of 7 succeeds and 5 fails.
        /// </summary>
        public int checkForValue;

        public enum ChooseRoom
        {
            Room1,
            Room2,
            Room3,
            Room4,
            Room5,
            Room6
        }


        public override TaskStatus OnUpdate()
        {

            // Every case has the same shape: an empty list fails at once, a match returns Success
            // from inside the loop, and a finished loop breaks out to the Failure at the end.
            switch (type)
            {
                case (ChooseRoom.Room1):

                    // An empty list returns Failure here instead of going on to the loop, which
                    // would also find nothing.
                    if (SaveProgress.instance.saveRooms.Room1.Count < 1)
                    {
                        return TaskStatus.Failure;
                    }

                    // Linear scan; it stops at the first equal entry, so duplicate entries do not
                    // change the result.
                    for (int i = 0; i < SaveProgress.instance.saveRooms.Room1.Count; i++) {
                        if (checkForValue == SaveProgress.instance.saveRooms.Room1[i])
                        {
                            return TaskStatus.Success;
                        }
                    }

                    break;
                case (ChooseRoom.Room2):

                    if (SaveProgress.instance.saveRooms.Room2.Count < 1)
                    {
                        return TaskStatus.Failure;
                    }

                    for (int i = 0; i < SaveProgress.instance.saveRooms.Room2.Count; i++)
                    {
                        if (checkForValue == SaveProgress.instance.saveRooms.Room2[i])
                        {
                            return TaskStatus.Success;
                        }
                    }

                    break;
                case (ChooseRoom.Room3):

                    if (SaveProgress.instance.saveRooms.Room3.Count < 1)
                    {
                        return TaskStatus.Failure;
                    }

                    for (int i = 0; i < SaveProgress.instance.saveRooms.Room3.Count; i++)
                    {
                        if (checkForValue == SaveProgress.instance.saveRooms.Room3[i])
                        {
                            return TaskStatus.Success;
                        }
                    }

                    break;
                case (ChooseRoom.Room4):

                    if (SaveProgress.instance.saveRooms.Room4.Count < 1)
                    {
                        return TaskStatus.Failure;
                    }

                    for (int i = 0; i < SaveProgress.instance.saveRooms.Room4.Count; i++)
                    {
                        if (checkForValue == SaveProgress.instance.saveRooms.Room4[i])
                        {
                            return TaskStatus.Success;
                        }
                    }

                    break;
                case (ChooseRoom.Room5):

                    if (SaveProgress.instance.saveRooms.Room5.Count < 1)
                    {
                        return TaskStatus.Failure;
                    }

                    for (int i = 0; i < SaveProgress.instance.saveRooms.Room5.Count; i++)
                    {
                        if (checkForValue == SaveProgress.instance.saveRooms.Room5[i])
                        {
                            return TaskStatus.Success;
                        }
                    }

                    break;
                case (ChooseRoom.Room6):

                    if (SaveProgress.instance.saveRooms.Room6.Count < 1)
                    {
                        return TaskStatus.Failure;
                    }

                    for (int i = 0; i < SaveProgress.instance.saveRooms.Room6.Count; i++)
                    {
                        if (checkForValue == SaveProgress.instance.saveRooms.Room6[i])
                        {
                            return TaskStatus.Success;
                        }
                    }

                    break;                 
                   

            }

            // Reached after any loop that finds no match, and for any type value outside the six
            // enum members.
            return TaskStatus.Failure;


           
        }

        public override void OnReset()
        {

        }

    }
}
