// Stand-in for the CoreX platform API: a VR mode flag, experience ads that log and then load their scene, and build flags from CX_BUILD_FLAGS.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CoreX
{
	public enum PrepareExperienceAdMode { VR, Normal }

	public static class CxApi
	{
		public static class VR
		{
			static bool vrEnabled;

			public static bool IsVREnabled()
			{
				return vrEnabled;
			}

			public static void EnableVR(bool enable, System.Action onSuccess = null, System.Action onFailure = null)
			{
				vrEnabled = enable;
				Debug.Log("CoreX VR " + (enable ? "enabled" : "disabled"));
				onSuccess?.Invoke();
			}

			public static Camera GetVRCamera()
			{
				return Camera.main;
			}
		}

		public static class Ads
		{
			public static void PrepareExperienceAd(PrepareExperienceAdMode mode)
			{
				Debug.Log("CoreX experience ad prepared (" + mode + ")");
			}

			public static void LoadExperienceAd(string sceneName, bool loadSceneAfterAd)
			{
				Debug.Log("CoreX experience ad shown before scene " + sceneName);
				if (loadSceneAfterAd)
					SceneManager.LoadScene(sceneName);
			}
		}

		public static class Settings
		{
			public static bool HasBuildFlag(string flag)
			{
				string flags = System.Environment.GetEnvironmentVariable("CX_BUILD_FLAGS") ?? "";
				return System.Array.Exists(flags.Split(','), f => f.Trim() == flag);
			}
		}
	}
}
