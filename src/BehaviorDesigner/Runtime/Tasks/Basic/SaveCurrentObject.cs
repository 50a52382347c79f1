/*
 * Behavior tree action that hides the scene object named by the number in value, clears the
 * hint-hand flag on GameOptions when the hint hand is showing, and adds value to the SaveProgress
 * room list chosen by type. OnStart must run before OnUpdate, because it looks up the GameOptions
 * and HintHandManager that OnUpdate dereferences.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using EGO;
namespace BehaviorDesigner.Runtime.Tasks.Basic
{
	[TaskCategory("Basic")]
	[TaskDescription("Save current object to PlayerPrefs.")]
	public class SaveCurrentObject:Action
	{
		/// <summary>
		/// Serves both as the scene object's name and as the id stored in the room list; for value
		/// 7, GameObject.Find looks for an object named "7".
		/// </summary>
		public int value;
		public ChooseRoom type;
		public enum ChooseRoom{Room1,Room2,Room3,Room4,Room5,Room6};
		GameOptions _gameO;
		HintHandManager _hintHandManager;

		public override void OnStart()
		{
			_gameO = Object.FindObjectOfType<GameOptions>();
			_hintHandManager = Object.FindObjectOfType<HintHandManager>();
		}

		public override TaskStatus OnUpdate()
		{
			GameObject.Find(value.ToString()).SetActive(false);
			// The flag is only turned off here; when the hint hand is hidden, the flag keeps
			// whatever value it had.
			if(_hintHandManager.hintHand.activeSelf)
			{
				_gameO.activateHintHand = false;
			}

			switch(type)
			{
				case ChooseRoom.Room1:
					SaveProgress.instance.saveRooms.Room1.Add(value);
					Debug.Log("Add object in Room1 "+value);
					return TaskStatus.Success;

				case ChooseRoom.Room2:
					SaveProgress.instance.saveRooms.Room2.Add(value);
					Debug.Log("Add object in Room2 "+value);
					return TaskStatus.Success;

                case ChooseRoom.Room3:
					SaveProgress.instance.saveRooms.Room3.Add(value);
					Debug.Log("Add object in Room3 "+value);
					return TaskStatus.Success;

				case ChooseRoom.Room4:
					SaveProgress.instance.saveRooms.Room4.Add(value);
					Debug.Log("Add object in Room4 "+value);
					return TaskStatus.Success;

				case ChooseRoom.Room5:
					SaveProgress.instance.saveRooms.Room5.Add(value);
					Debug.Log("Add object in Room5 "+value);
					return TaskStatus.Success;

				case ChooseRoom.Room6:
					SaveProgress.instance.saveRooms.Room6.Add(value);
					Debug.Log("Add object in Room6 "+value);
					return TaskStatus.Success;

				// Reached only when type holds a number outside the six named rooms; the object
				// has already been hidden, but nothing is stored.
				default:

					return TaskStatus.Failure;
			}
		}

		public override void OnReset()
		{

		}
	}
}
