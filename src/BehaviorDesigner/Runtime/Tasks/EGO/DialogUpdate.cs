using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

namespace BehaviorDesigner.Runtime.Tasks.EGO
{
    /// <summary>
    /// Conditional that shows a localized dialog line in the shared DialogText label, keeps it for
    /// clearTime seconds, and then clears it and sends an analytics design event. The line is only
    /// written while the label is empty. When another dialog already fills the label, this task
    /// just counts down and never shows its own text.
    /// </summary>
    [TaskCategory("EGO")]
    [TaskDescription("Change dialog text")]
    public class DialogUpdate : Conditional
    {
        public float clearTime = 1f;
        public string dialogText;

        public bool wantMeshDisable;
        /// <summary>
        /// Optional flags that hide this object's MeshRenderer or SkinnedMeshRenderer when the text
        /// is written.
        /// </summary>
        public bool wantSkinnetMeshDisable;

        GameObject dText;
        float clTime;

        string gameAnalyticsValue;

        public override void OnStart()
        {
            // Restarts the countdown from the inspector duration on each run.
            clTime = clearTime;
            dText = GameObject.Find("DialogText");



        }

        public override TaskStatus OnUpdate()
        {

            // Writing only into an empty label keeps this task from overwriting text placed there
            // by another task.
            if (dText != null && dText.GetComponent<Text>().text == string.Empty)
            {
                // dialogText is a key into the localization dictionary, not the text that is
                // displayed.
                dText.GetComponent<Text>().text = global::EGO.TextInitialization.instance.dictionary[dialogText];


                if (gameObject.GetComponent<MeshRenderer>() != null && wantMeshDisable == true)
                {
                    gameObject.GetComponent<MeshRenderer>().enabled = false;
                }

                if (gameObject.GetComponent<SkinnedMeshRenderer>() != null && wantSkinnetMeshDisable == true)
                {
                    gameObject.GetComponent<SkinnedMeshRenderer>().enabled = false;
                }



            }

            // With the default clearTime of 1, the task returns Running for about one second of
            // frames and then succeeds.
            clTime -= Time.deltaTime;
            if (clTime < 0)
            {

                // Clears the label even when this task did not write it, which frees it for the
                // next dialog.
                if (dText != null)
                    dText.GetComponent<Text>().text = string.Empty;

                // The event name is built as scene name, dialog key and object tag, joined by
                // colons.
                gameAnalyticsValue = SceneManager.GetActiveScene().name + ":" + dialogText + ":" + gameObject.tag;
                Debug.Log(gameAnalyticsValue);
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent(gameAnalyticsValue);

                return TaskStatus.Success;
            }
            else
            {


                return TaskStatus.Running;
            }
        }

        public override void OnReset()
        {
            dialogText = string.Empty;
        }
    }
}
