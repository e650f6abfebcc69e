/*
 * Drives UnityAdsManager through the Advertisement statics. Each test first calls Fresh to restart
 * the engine and set support, zone readiness and the show result. It then calls PlayAd and steps
 * the host, and checks three things: how many times the callback ran, the isLoading flag, and the
 * list of zones shown. The cases are a finished ad, a skipped or failed ad, a zone that never
 * becomes ready, calls made while loading or unsupported, and an empty zone that waits on the null
 * default zone.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class AdsTests
{
	const string Zone = "rewardedVideo";

	/// <summary>A started manager; the ad statics outlive the engine, so they are set here.</summary>
	static UnityAdsManager Fresh(bool ready, ShowResult result = ShowResult.Finished)
	{
		Engine.Fresh();
		Advertisement.isSupported = true;
		Advertisement.result = result;
		// The empty and null zones start not ready, so a test that asks for one of them sees it
		// wait until the test marks it ready.
		Advertisement.SetReady(Zone, ready);
		Advertisement.SetReady(string.Empty, false);
		Advertisement.SetReady(null, false);
		Advertisement.shown.Clear();
		UnityAdsManager ads = UnityAdsManager.Instance;
		// One frame lets the newly made manager start before any test calls PlayAd.
		Host.Step();
		return ads;
	}

	[Fact]
	public void FinishedAdCallsBackOnceAndCanChainAnother()
	{
		UnityAdsManager ads = Fresh(true);
		int first = 0, second = 0;
		bool loadingInCallback = true;

		ads.PlayAd(() =>
		{
			first++;
			// This is read inside the callback. isLoading must already be false here, or the
			// chained PlayAd on the next line would be refused like any call made while loading.
			loadingInCallback = ads.isLoading;
			ads.PlayAd(() => second++);
		});
		Host.Step();

		Assert.Equal(1, first);
		Assert.Equal(1, second);
		Assert.False(loadingInCallback);
		Assert.False(ads.isLoading);
		Assert.Equal(new[] { Zone, Zone }, Advertisement.shown);
	}

	[Fact]
	public void SkippedOrFailedAdClearsLoadingWithoutCallback()
	{
		// Fresh is called inside the loop, so the Failed pass starts with a new engine and an
		// empty shown list.
		foreach (ShowResult result in new[] { ShowResult.Skipped, ShowResult.Failed })
		{
			UnityAdsManager ads = Fresh(true, result);
			int calls = 0;

			ads.PlayAd(() => calls++);

			Assert.Single(Advertisement.shown);
			Assert.Equal(0, calls);
			Assert.False(ads.isLoading);
		}
	}

	[Fact]
	public void AdNeverReadyTimesOutAfterFiveSeconds()
	{
		UnityAdsManager ads = Fresh(false);
		int calls = 0;

		ads.PlayAd(() => calls++);
		// At 4.9 seconds the manager is still loading. The next 0.2 seconds bring the total to
		// 5.1, which passes five seconds.
		Host.Step(4.9f);
		Assert.True(ads.isLoading);
		Host.Step(0.2f);

		Assert.False(ads.isLoading);
		Assert.Contains("unity ads TimeOut", Host.log);
		Assert.Equal(0, calls);
		Assert.Empty(Advertisement.shown);
	}

	[Fact]
	public void PlayAdDoesNothingWhileLoadingOrUnsupported()
	{
		UnityAdsManager ads = Fresh(false);
		var calls = new List<string>();

		ads.PlayAd(() => calls.Add("first"));
		// This call is ignored because the first request is still loading while its zone is not
		// ready.
		ads.PlayAd(() => calls.Add("second"));
		Advertisement.SetReady(Zone, true);
		Host.Step();
		Assert.Equal(new[] { "first" }, calls);
		Assert.Single(Advertisement.shown);

		Advertisement.isSupported = false;
		ads.PlayAd(() => calls.Add("unsupported"));
		Host.Step();
		Assert.False(ads.isLoading);
		Assert.Single(calls);
		Assert.Single(Advertisement.shown);
	}

	[Fact]
	public void EmptyZoneWaitsForTheDefaultZone()
	{
		UnityAdsManager ads = Fresh(true);
		int calls = 0;

		// An empty zone string does not use the ready rewardedVideo zone. It waits until the null
		// zone is ready, and shown then records null.
		ads.PlayAd(() => calls++, string.Empty);
		Host.Step();
		Assert.Empty(Advertisement.shown);
		Advertisement.SetReady(null, true);
		Host.Step();

		Assert.Equal(new string[] { null }, Advertisement.shown);
		Assert.Equal(1, calls);
	}
}
