using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

using EGO;


namespace BehaviorDesigner.Runtime.Tasks.EGO
{
    /// <summary>
    /// Behavior tree action that shows the AdMob interstitial for non-premium players in normal
    /// mode while the manager's ready flag is set. It returns Success on every tick, whether or not
    /// an ad was shown.
    /// </summary>
    [TaskCategory("EGO")]
    [TaskDescription("Show admob ad")]
    public class AdMobAd : Action
    {

        GameOptions _gameO;

        public override void OnStart()
        {
            _gameO = Object.FindObjectOfType<GameOptions>();
        }

        public override TaskStatus OnUpdate()
        {
            Debug.Log("admob ad ready = " + AdMobManager.instance.adReady);

            if (_gameO.isPremium == false && AdMobManager.instance.adReady == true)
            {

                if (_gameO.myState == GameOptions.gameState.normalMode) {
                    // If no interstitial is loaded, ShowAdMobAd requests a new one instead of
                    // showing.
                    AdMobManager.instance.ShowAdMobAd();
                }


            }
            else {

                Debug.Log("AdMob adReady not ready");
            }

            // Success is returned even when nothing was shown, so the tree always moves on.
            return TaskStatus.Success;

        }

        public override void OnReset()
        {

        }
    }
}
