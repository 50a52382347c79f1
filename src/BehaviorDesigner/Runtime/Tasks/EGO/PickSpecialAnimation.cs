using UnityEngine;
using UnityEngine.UI;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

using EGO;

namespace BehaviorDesigner.Runtime.Tasks.EGO
{
    /// <summary>
    /// Behavior tree action that plays a pickup animation showing an inventory item's icon for a
    /// fixed time. The sprite and the animator's play flag are set on every tick. When the timer
    /// runs out, the flag is cleared and the task succeeds.
    /// </summary>
    public class PickSpecialAnimation : Action
    {
        public SharedGameObject inventoryItem;

        private float timeLeft;
        private float animationTime = 1;

        GameObject pickSpecialImage, pickSpecialAnimation;
        InventoryItem _itm;

        public PickSpecialAnimation()
        {
        }

        public override void OnStart()
        {
            pickSpecialImage = GameObject.Find("PickSpecialImage");
            pickSpecialAnimation = GameObject.Find("PickSpecialAnimation");

            // If the item is not found, _itm is never set on this run, and any earlier value is
            // kept.
            GameObject item = GetDefaultGameObject(inventoryItem.Value);
            if(item != null)    
                _itm = item.GetComponent<InventoryItem>();
            // The duration is 1 second at first, and 0.8 seconds after OnReset has run.
            timeLeft = animationTime;
        }

        public override TaskStatus OnUpdate()
        {
            timeLeft -= Time.deltaTime;

            // Set on every tick rather than once; this keeps the icon current if something else
            // changes the image while the animation plays.
            pickSpecialImage.GetComponent<Image>().sprite = _itm.icon;
            pickSpecialAnimation.GetComponent<Animator>().SetBool("play", true);



            if (timeLeft <= 0)
            {
                // Turning play off before returning Success is what stops the animator for the
                // next pickup.
                pickSpecialAnimation.GetComponent<Animator>().SetBool("play", false);

                return TaskStatus.Success;
            }
            else {

                return TaskStatus.Running;
            }


          
        }

        public override void OnReset()
        {
            animationTime = 0.8f;
        }
    }
}
