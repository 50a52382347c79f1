using UnityEngine;

namespace EGO {
public class Fader : MonoBehaviour
{
    /// <summary>
    /// Each frame the color moves this fraction times deltaTime toward black. At 1.5 and 60 fps
    /// that is about 2.5%, so black is approached but never exactly reached.
    /// </summary>
    public float fadeSpeed = 1.5f;						// Speed that the screen fades to and from black.

    void Update()
    {
        // Fade the texture to clear.
        GetComponent<SpriteRenderer>().color = Color.Lerp(GetComponent<SpriteRenderer>().color, Color.black, fadeSpeed * Time.deltaTime);

    }
}
}
