/*
 * Behavior tree action that asks the CoreX ads API to load an experience ad. It then returns
 * Success at once, without waiting for the ad or checking whether it loaded.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

using CoreX;

namespace BehaviorDesigner.Runtime.Tasks.EGO
{
    [TaskCategory("EGO")]
    [TaskDescription("Show experience ad")]
    public class ExperienceAd : Action
    {
     

        public override void OnStart()
        {
            
        }

        public override TaskStatus OnUpdate()
        {

            CxApi.Ads.LoadExperienceAd("Loading", true);
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            
        }
    }
}
