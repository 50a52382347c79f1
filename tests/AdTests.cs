/*
 * Checks the ad flow of a room. Each test starts the game afresh with Game.Start and loads Room2
 * in a chosen view mode. It then either triggers the ad sign's interaction tree or drives single
 * ad tasks by calling OnStart and OnUpdate by hand. Results are read from the console text
 * captured by Game.Log, from the AdMob and Immersv manager singletons, and from the game options.
 * These are rebuilt on each Game.Start, and parallel test runs are turned off for the whole
 * assembly.
 */
using System;
using System.IO;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.EGO;
using EGO;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AdTests
{
	/// <summary>
	/// Transform.Find gives null when no loading box was created under the dialog text, and some
	/// asserts compare against that.
	/// </summary>
	static Transform AdLoadingBox => GameObject.Find("DialogText").transform.Find("AdLoading(Clone)");

	/// <summary>
	/// Flat mode expects the monoscopic ad with the box at full scale. VR mode expects the stereo
	/// ad with the box shrunk to 0.8 on every axis.
	/// </summary>
	[Theory]
	[InlineData(GameOptions.gameState.normalMode, "Immersv ad played monoscopic", 1f)]
	[InlineData(GameOptions.gameState.vrMode, "Immersv ad played stereo", 0.8f)]
	public void TheRoomsAdTreeShowsAnAdAndCachesTheNext(GameOptions.gameState mode, string shown, float scale)
	{
		Game.Start();
		Game.Load("Room2", mode);
		// Only what is logged during the tap and the following second is kept, so output from
		// loading the room does not count.
		string log = Game.Log(() =>
		{
			Game.Find<ObjectInteraction>("AdSign").Interact(null, Vector3.zero);
			Engine.Run(1);
		});

		Assert.Contains(shown, log);
		// hasAd being true right after a play means the next Immersv ad was cached again.
		Assert.True(ImmersvManager.instance.hasAd);
		Assert.Equal(new Vector3(scale, scale, scale), AdLoadingBox.localScale);
		Assert.Equal(mode == GameOptions.gameState.vrMode, AdMobManager.instance.adReady);
		// Mode changes are locked just after the ad and expected free again two seconds later.
		Assert.True(Game.Options.disableChangeMode);
		Engine.Run(2);
		Assert.False(Game.Options.disableChangeMode);
	}

	/// <summary>
	/// TV mode fails even with both sources ready, and VR fails with only AdMob ready.
	/// </summary>
	[Theory]
	[InlineData(GameOptions.gameState.vrMode, false, true, TaskStatus.Failure)]
	[InlineData(GameOptions.gameState.normalMode, false, true, TaskStatus.Success)]
	[InlineData(GameOptions.gameState.normalMode, false, false, TaskStatus.Failure)]
	[InlineData(GameOptions.gameState.tvMode, true, true, TaskStatus.Failure)]
	public void AdLoadingNeedsAnAdReadyForTheMode(GameOptions.gameState mode, bool immersv, bool adMob, TaskStatus expected)
	{
		Game.Start();
		Game.Load("Room2", mode);
		ImmersvManager.instance.hasAd = immersv;
		if (!adMob)
		{
			// Destroying the interstitial is how this test makes AdMob not ready.
			AdMobManager.instance.interstitial.Destroy();
		}
		AdLoading task = new AdLoading();
		task.OnStart();

		Assert.Equal(expected, task.OnUpdate());
		// The loading box exists only on success, yet AdMob readiness and the mode lock are
		// expected set in every row, failing ones included.
		Assert.Equal(expected == TaskStatus.Success, AdLoadingBox != null);
		Assert.True(AdMobManager.instance.adReady);
		Assert.True(Game.Options.disableChangeMode);
	}

	/// <summary>
	/// OnUpdate reports Success in every row, so only the log tells whether the interstitial was
	/// shown.
	/// </summary>
	[Theory]
	[InlineData(GameOptions.gameState.normalMode, true, true)]
	[InlineData(GameOptions.gameState.vrMode, true, false)]
	[InlineData(GameOptions.gameState.normalMode, false, false)]
	public void AdMobAdShowsOnlyInFlatModeWithAdReady(GameOptions.gameState mode, bool adReady, bool shown)
	{
		Game.Start();
		Game.Load("Room2", mode);
		AdMobManager.instance.adReady = adReady;
		AdMobAd task = new AdMobAd();
		task.OnStart();

		string log = Game.Log(() => Assert.Equal(TaskStatus.Success, task.OnUpdate()));
		Assert.Equal(shown, log.Contains("AdMob interstitial shown"));
	}

	[Fact]
	public void EveryClosedAdMobAdIsFollowedByANewOne()
	{
		Game.Start();
		AdMobManager ads = AdMobManager.instance;
		// Two rounds show that each show replaces the interstitial, not only the first one.
		for (int i = 0; i < 2; i++)
		{
			InterstitialAd shown = ads.interstitial;
			Assert.Contains("AdMob interstitial shown", Game.Log(ads.ShowAdMobAd));
			// NotSame compares references, so reusing the same instance fails here even if it
			// reloaded.
			Assert.NotSame(shown, ads.interstitial);
			Assert.True(ads.interstitial.IsLoaded());
		}
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TheRoomMenuBackPathReplacesOnlyAnAdNotLoaded(bool loaded)
	{
		Game.Start();
		Game.Load("MenuVR");
		InterstitialAd before = AdMobManager.instance.interstitial;
		// The destroyed case needs a new instance from the back button; the loaded case must keep
		// the same one.
		if (!loaded)
		{
			before.Destroy();
		}
		Game.Find<MenuVrButtons>("Canvas").BackButton();
		Assert.Equal(loaded, before == AdMobManager.instance.interstitial);
		Assert.True(AdMobManager.instance.interstitial.IsLoaded());
	}

	[Fact]
	public void AnImmersvAdIsUsedUpOnceShownUntilTheNextIsCached()
	{
		Game.Start();
		ImmersvManager immersv = ImmersvManager.instance;
		// Both show calls run back to back, but only the stereo play is logged, because the first
		// play uses up the cached ad.
		Assert.Equal("Immersv ad played stereo", Game.Log(() =>
		{
			immersv.ShowAd();
			immersv.ShowMonoscopicAd();
		}).Trim());
		Assert.False(immersv.hasAd);

		// CacheAd alone restores hasAd, after which the monoscopic call plays.
		immersv.CacheAd();
		Assert.True(immersv.hasAd);
		Assert.Equal("Immersv ad played monoscopic", Game.Log(immersv.ShowMonoscopicAd).Trim());
	}

	[Fact]
	public void ExperienceAdLoadsTheLoadingScene()
	{
		Game.Start();
		Game.Load("Room2");
		Assert.Equal(TaskStatus.Success, new ExperienceAd().OnUpdate());
		// The scene change shows only after a frame, not inside OnUpdate.
		Engine.Frame();
		Assert.Equal("Loading", SceneManager.GetActiveScene().name);
	}

	[Theory]
	[InlineData(GameOptions.gameState.normalMode)]
	[InlineData(GameOptions.gameState.vrMode)]
	public void APremiumPlayerSeesNoAd(GameOptions.gameState mode)
	{
		Game.Start();
		Game.Load("Room2", mode);
		// Premium is switched on after the room has loaded. From then on the loading task must
		// fail, and neither show task may log a play.
		Game.Options.isPremium = true;
		AdLoading loading = new AdLoading();
		string log = Game.Log(() =>
		{
			loading.OnStart();
			Assert.Equal(TaskStatus.Failure, loading.OnUpdate());
			// The show tasks are still run after the failed loading task, so each is checked on
			// its own and not only through AdLoading.
			foreach (Task task in new Task[] { new AdMobAd(), new ImmersvAd() })
			{
				task.OnStart();
				task.OnUpdate();
			}
		});
		Assert.DoesNotContain("interstitial shown", log);
		Assert.DoesNotContain("ad played", log);
	}
}
