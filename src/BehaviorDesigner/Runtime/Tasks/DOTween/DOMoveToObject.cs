/*
 * Behavior tree action that tweens a GameObject's position to another object's position plus an
 * offset, using DOTween. OnStart works out the destination once and starts the tween, whose
 * completion callback sets a flag. OnUpdate polls that flag, and OnEnd clears it for the next run.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using DG.Tweening;

namespace BehaviorDesigner.Runtime.Tasks.DOTween
{
    [TaskCategory("DOTween")]
    [TaskDescription("Tween the GameObject's position.")]
    [TaskIcon("Assets/Behavior Designer/Third Party/DOTween/Editor/Icon.png")]
    [HelpURL("http://www.opsive.com/assets/Behavior Designer/documentation.php?id=114")]
    public class DOMoveToObject : Action
    {
        [Tooltip("The GameObject to tween")]
        public SharedGameObject targetGameObject;
        [Tooltip("The target tween value")]

        public GameObject to;
        [Tooltip("Add correction to GameObject position")]
        public Vector3 addCorrection;
        [Tooltip("The time the tween takes to complete")]
        public SharedFloat time;
        [Tooltip("Should the tween smoothly snap all values to integters?")]
        public SharedBool snap;
        [SharedRequired]
        [Tooltip("The stored tweener")]
        public SharedTweener storeTweener;

        // internal
        private bool complete;


        // The action has just been enabled. Perform the task.
        public override void OnStart()
        {
            // Read only once at start; if the object named to moves during the tween, the tween
            // does not follow it.
            Vector3 final = to.transform.position + addCorrection;


            var target = GetDefaultGameObject(targetGameObject.Value).transform;

            // The tweener is kept in a shared variable so other tasks can reach it; OnComplete is
            // what lets OnUpdate return Success.
            storeTweener.Value = target.DOMove(final, time.Value, snap.Value).OnComplete(() => complete = true);

            
        }

        public override TaskStatus OnUpdate()
        {
            // Stays Running until the tween's completion callback has set the flag.
            return complete ? TaskStatus.Success : TaskStatus.Running;
        }


        public override void OnEnd()
        {

            // Re-enable the completed flag for when the task next runs.
            complete = false;
        }

        // Reset the public variables
        public override void OnReset()
        {
            // Resets the inspector values to their defaults: zero duration, no snapping and no
            // stored tweener.
            time = 0;
            snap = false;
            storeTweener = null;
        }
    }
}
