/*
 * Conditional task that sets the given object's MeshRenderer to isOn and succeeds only when that
 * changes it; it fails when the object is null or the renderer already matches.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.EGO
{
	[TaskCategory("EGO")]
	[TaskDescription("set mesh renderer on/off")]
	public class MeshRendererOnOff : Conditional
	{
		public GameObject gameObject;
		public bool isOn;

		public override void OnStart()
		{
			
		}

		public override TaskStatus OnUpdate()
		{
			if(gameObject!=null && gameObject.GetComponent<MeshRenderer>().enabled != isOn)
			{
				gameObject.GetComponent<MeshRenderer>().enabled = isOn;
				return TaskStatus.Success;
			}
			else {
				return TaskStatus.Failure;
            }
		}

		public override void OnReset()
		{
			
		}
	}
}
