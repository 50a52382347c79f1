/*
 * Behavior tree action that shows a loading indicator under the dialog text when an ad is ready to
 * be shown. OnStart finds the game options and the dialog label, creates the indicator from
 * Resources, and marks the AdMob manager as ready. OnUpdate then succeeds only for non-premium
 * players with an ad available. In VR mode only the Immersv ad counts. In normal mode the Immersv
 * ad is tried first and AdMob is the fallback.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

using EGO;

namespace BehaviorDesigner.Runtime.Tasks.EGO
{
    [TaskCategory("EGO")]
    [TaskDescription("Show loading when ad is ready")]
    public class AdLoading : Action
    {
        GameOptions _gameO;
        GameObject dText;
        GameObject loading;

        public override void OnStart()
        {
            _gameO = Object.FindObjectOfType<GameOptions>();
            dText = GameObject.Find("DialogText");
            // Creates a fresh indicator on every run, whether or not an ad turns out to be ready.
            loading = (GameObject)Object.Instantiate(Resources.Load("AdLoading"));

            // Set to true at the start of every run; the normal mode Immersv branch may later set
            // it back to false.
            AdMobManager.instance.adReady = true;


        }

        public override TaskStatus OnUpdate()
        {

            // Written on every tick, before any early return, so it is set on the failure paths as
            // well.
            _gameO.disableChangeMode = true;

            // Premium players never get the indicator, so this task returns Failure for them.
            if (_gameO.isPremium == false)
            {

                if (_gameO.myState == GameOptions.gameState.vrMode)
                {


                    if (ImmersvManager.instance.hasAd == true)
                    {

                        Debug.Log("IMMERSV AD READY");

                        // Parents the indicator to the dialog label and places it 100 units below
                        // the label's origin; in VR it is scaled down to 0.8.
                        loading.transform.parent = dText.transform;
                        loading.transform.localPosition = new Vector3(0, -100, 0);
                        loading.transform.rotation = new Quaternion(0, 0, 0, 0);
                        loading.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                        return TaskStatus.Success;

                    }
                    else {

                        return TaskStatus.Failure;
                    }



                }
                else if (_gameO.myState == GameOptions.gameState.normalMode)
                {


                    if (ImmersvManager.instance.hasAd == true)
                    {

                        Debug.Log("IMMERSV AD READY");

                        loading.transform.parent = dText.transform;
                        loading.transform.localPosition = new Vector3(0, -100, 0);
                        loading.transform.rotation = new Quaternion(0, 0, 0, 0);
                        loading.transform.localScale = Vector3.one;

                        // Clears the AdMob ready flag when the Immersv ad is used, so the AdMobAd
                        // task, which checks this flag, does not also show an AdMob interstitial.
                        AdMobManager.instance.adReady = false;


                        return TaskStatus.Success;

                    }
                    else if(AdMobManager.instance.interstitial.IsLoaded()){

                        // This check only matters when adReady has been cleared after OnStart,
                        // because OnStart set it to true.
                        if (AdMobManager.instance.adReady == true)
                        {

                            Debug.Log("AdMob AD READY");

                            loading.transform.parent = dText.transform;
                            loading.transform.localPosition = new Vector3(0, -100, 0);
                            loading.transform.rotation = new Quaternion(0, 0, 0, 0);
                            loading.transform.localScale = Vector3.one;
                             
                            return TaskStatus.Success;

                        }
                        else {
                            return TaskStatus.Failure;
                        }
                    }
                    else {

                        Debug.Log("AdMob AD NOT READY");
                        return TaskStatus.Failure;
                    }

                }
                else {

                    // Any state other than VR or normal, such as TV mode, returns Failure.
                    return TaskStatus.Failure;
                }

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
