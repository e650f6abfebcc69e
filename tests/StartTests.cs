/*
 * Tests Program.Start end to end: a first start on a fresh folder downloads all five bundles and
 * builds the scene, a second start downloads nothing, and a start with no server and no local
 * bundles fails, quits and shows the notice.
 */
using System.Linq;
using Talmeria.Up;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstStartDownloadsEveryBundleAndASecondNone()
	{
		string url = Engine.Bundles(Engine.Fresh());

		Assert.True(Program.Start(GameMode.TimeAttack, url));
		Assert.Contains("PatchLog : AllDown", Host.log);
		Assert.Equal(5, Host.log.Count(line => line.StartsWith("DownLoad.File : ")));
		Assert.Equal("60", Singleton<GameUIManager>.Instance.TimeAttackTimeText);
		Assert.NotNull(GameObject.Find("ballstand_01"));
		Assert.NotNull(GameObject.Find("Rimnet"));
		// Reloading reads the stored version data, so the count shows what the first start saved.
		Singleton<VersionData>.Instance.Load();
		Assert.Equal(5, Singleton<VersionData>.Instance.GetBundleList().Count);

		Assert.True(Program.Start(GameMode.Match, url));
		Assert.DoesNotContain(Host.log, line => line.StartsWith("DownLoad"));
		Assert.True(Singleton<GameUIManager>.Instance.matchUI.pnObj.activeSelf);
	}

	[Fact]
	public void NoServerAndNoLocalBundlesShowsTheNoticeAndQuits()
	{
		string folder = Engine.Fresh();

		// The nowhere folder does not exist, so no bundle can be fetched.
		Assert.False(Program.Start(GameMode.TimeAttack, "file://" + folder + "/nowhere/"));
		Assert.True(Host.quit);
		Assert.Equal("Got nothing\nelse to load.\nDone!", GameObject.Find("ProgressLabel").GetComponent<UILabel>().text);
	}
}
