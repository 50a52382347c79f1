using UnityEngine;
using Immersv;

/// <summary>
/// Keeps one Immersv ad cached for the rooms and plays it in stereo for VR or flat for normal mode.
/// </summary>
public class ImmersvManager : MonoBehaviour
{
	public static ImmersvManager instance;

	const string PLACEMENT_ID = "YOUR_PLACEMENT_ID";

	public bool hasAd;

	void Awake()
	{
		if (instance != null)
			return;

		instance = this;
		DontDestroyOnLoad(gameObject);

		CacheAd();
	}

	public void CacheAd()
	{
		ImmersvSDK.LoadAd(PLACEMENT_ID, OnAdReady);
	}

	void OnAdReady()
	{
		Debug.Log("Immersv On Ad Ready");
		hasAd = true;
	}

	public void ShowAd()
	{
		if (hasAd)
		{
			hasAd = false;
			ImmersvSDK.PlayAd(PLACEMENT_ID, true);
		}
	}

	public void ShowMonoscopicAd()
	{
		if (hasAd)
		{
			hasAd = false;
			ImmersvSDK.PlayAd(PLACEMENT_ID, false);
		}
	}
}
