// Stand-in for the Google VR SDK: empty components that src only looks up with FindObjectOfType.
using UnityEngine;

public class GvrPointerInputModule : MonoBehaviour
{
}

public class GvrGaze : MonoBehaviour
{
}
