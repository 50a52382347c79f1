/*
 * Fades the UICanvas canvas group to transparent over about two seconds, then stops it from taking
 * input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FadeOutUI : MonoBehaviour
{
    // Use this for initialization
    public void Start()
    {
        StartCoroutine(DoFade());
    }

    private IEnumerator DoFade()
    {
        CanvasGroup canvasGroup = GameObject.Find("UICanvas").GetComponent<CanvasGroup>();
        while (canvasGroup.alpha > 0)
        {
            // Alpha falls by half a unit per second, so a full alpha of 1 reaches 0 after about 2
            // seconds.
            canvasGroup.alpha -= Time.deltaTime / 2;
            yield return null;
        }
        canvasGroup.interactable = false;
        yield return null;
    }
}
