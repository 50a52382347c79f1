// Stand-in for the Behavior Designer runtime: a BehaviorTree runs its task list in order as one sequence, one tick per frame; SetActive is its one built-in task.
using System;
using System.Collections.Generic;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime
{
	public class BehaviorTree : Behaviour
	{
		/// <summary>
		/// Tasks are listed in code here, whereas Behavior Designer builds a tree's tasks from
		/// serialized data edited in its editor, not from a public list.
		/// </summary>
		public List<Task> tasks = new List<Task>();
		public bool startWhenEnabled = true;

		bool running, taskStarted;
		int current, runs;

		void OnEnable()
		{
			if (startWhenEnabled)
				Begin();
		}

		public void EnableBehavior()
		{
			enabled = true;
			Begin();
		}

		public void DisableBehavior()
		{
			if (running && taskStarted)
				tasks[current].OnEnd();
			running = false;
			enabled = false;
		}

		void Begin()
		{
			if (running)
				return;
			running = true;
			taskStarted = false;
			current = 0;
			runs++;
		}

		void Finish()
		{
			running = false;
			enabled = false;
		}

		// A task may stop or restart this tree from inside its own calls; the tick ends there.
		bool Interrupted(int run)
		{
			return !running || run != runs;
		}

		void Update()
		{
			int run = runs;
			while (running)
			{
				if (current >= tasks.Count)
				{
					Finish();
					return;
				}
				Task task = tasks[current];
				if (!taskStarted)
				{
					taskStarted = true;
					task.gameObject = gameObject;
					task.transform = transform;
					task.OnStart();
					if (Interrupted(run))
						return;
				}
				TaskStatus status = task.OnUpdate();
				if (Interrupted(run) || status == TaskStatus.Running)
					return;
				task.OnEnd();
				if (Interrupted(run))
					return;
				taskStarted = false;
				if (status == TaskStatus.Success)
					current++;
				else
					Finish();
			}
		}
	}

	public class SharedVariable<T>
	{
		public T Value;
	}

	public class SharedGameObject : SharedVariable<GameObject>
	{
	}

	public class SharedFloat : SharedVariable<float>
	{
		public static implicit operator SharedFloat(float value)
		{
			return new SharedFloat { Value = value };
		}
	}

	public class SharedBool : SharedVariable<bool>
	{
		public static implicit operator SharedBool(bool value)
		{
			return new SharedBool { Value = value };
		}
	}

	public class SharedTweener : SharedVariable<DG.Tweening.Tweener>
	{
	}
}

namespace BehaviorDesigner.Runtime.Tasks
{
	public enum TaskStatus { Inactive, Failure, Success, Running }

	public class Task
	{
		public GameObject gameObject;
		public Transform transform;

		public virtual void OnStart()
		{
		}

		public virtual TaskStatus OnUpdate()
		{
			return TaskStatus.Success;
		}

		public virtual void OnEnd()
		{
		}

		public virtual void OnReset()
		{
		}

		protected GameObject GetDefaultGameObject(GameObject go)
		{
			return go == null ? gameObject : go;
		}
	}

	public class Action : Task
	{
	}

	public class Conditional : Task
	{
	}

	public class TaskCategoryAttribute : Attribute
	{
		/// <summary>
		/// The category is dropped here; Behavior Designer keeps it for its editor.
		/// </summary>
		public TaskCategoryAttribute(string category)
		{
		}
	}

	public class TaskDescriptionAttribute : Attribute
	{
		public TaskDescriptionAttribute(string description)
		{
		}
	}

	public class TaskIconAttribute : Attribute
	{
		public TaskIconAttribute(string iconPath)
		{
		}
	}

	public class SharedRequiredAttribute : Attribute
	{
	}
}

namespace BehaviorDesigner.Runtime.ObjectDrawers
{
	public class IntSliderAttribute : Attribute
	{
		public IntSliderAttribute(int min, int max)
		{
		}
	}

	public class FloatSliderAttribute : Attribute
	{
		public FloatSliderAttribute(float min, float max)
		{
		}
	}
}

namespace BehaviorDesigner.Runtime.Tasks.Unity.UnityGameObject
{
	public class SetActive : Action
	{
		public SharedGameObject targetGameObject;
		public SharedBool active;

		public override TaskStatus OnUpdate()
		{
			GetDefaultGameObject(targetGameObject?.Value).SetActive(active.Value);
			return TaskStatus.Success;
		}
	}
}

namespace BehaviorDesigner.Runtime.Tasks.Unity.UnityTransform
{
}

namespace BehaviorDesigner.Runtime.Tasks.Unity.UnityVector3
{
}
