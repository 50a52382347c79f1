using UnityEngine;

namespace EGO
{
	/// <summary>
	/// Holds the room's current camera and whether a switch between cameras is under way.
	/// </summary>
	public class CameraManager : MonoBehaviour
	{
		public Camera currentCamera;
		public bool isSwitching;

		public bool IsSwitching()
		{
			return isSwitching;
		}
	}
}
