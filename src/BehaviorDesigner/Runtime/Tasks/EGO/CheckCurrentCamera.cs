using UnityEngine;

using EGO;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.EGO
{
    /// <summary>
    /// Conditional that compares the camera manager's current camera with a chosen camera.
    /// </summary>
    [TaskCategory("EGO")]
    [TaskDescription("Check current camera")]
    public class CheckCurrentCamera : Conditional
    {
        public CameraManager cameraManager;
        public Camera desiredCamera;

        public override void OnStart()
        {

        }

        public override TaskStatus OnUpdate()
        {

            // Succeeds only when both references are assigned and the current camera is not the
            // chosen one; a missing reference gives Failure.
            if (cameraManager != null && desiredCamera != null && cameraManager.currentCamera != desiredCamera)
            {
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
