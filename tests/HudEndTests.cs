/*
 * Tests the end-of-game, free gift, prize, ball, background and skill-character panels that
 * GameUIManager drives, each on a fresh Game scene from Hud and some with bundles loaded. Panel
 * state is read through Hud's On and Text strings. Sound is read as the names of the clips the
 * Sound singleton's AudioSource has played. Saved data is read through Reread, which makes
 * FileGameData load again, so a value counts only if it reached the file. Achievements are read
 * from Social.reported, which is cleared before each action expected to report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talmeria.Up;
using UnityEngine;
using Xunit;
using static Hud;

public class HudEndTests
{
	static string[] Played()
	{
		// Returns the names of every clip played since the engine started, in order. Tests compare
		// the whole list, so an extra sound makes them fail.
		return Singleton<Sound>.Instance.GetComponent<AudioSource>().played.Select(c => c.name).ToArray();
	}

	/// <summary>Opens an end panel with 30 coins saved and the next gift an hour away, then ready.</summary>
	static void EndPanel(Action open, string end, string waitBar, string readyBar)
	{
		// These are set before open so the panel reads them when it opens. With the gift an hour
		// away, the waiting bar shows and the ready bar does not.
		Saved.coin = 30;
		Saved.nextGiftTime = DateTime.Now.AddHours(1);
		open();
		// The digits follow the argument order: "110" means panel on, waiting bar on, ready bar
		// off.
		Assert.Equal("110", On(end, end + waitBar, end + readyBar));
		Assert.Equal("30", Text(end + "/CoinSprite/CoinLabel"));
		// A gift time one minute in the past swaps the bars on the second open, giving "01".
		Saved.nextGiftTime = DateTime.Now.AddMinutes(-1);
		open();
		Assert.Equal("01", On(end + waitBar, end + readyBar));
		// One Result sound is expected for each of the two opens.
		Assert.Equal(new[] { "Result", "Result" }, Played());
	}

	[Fact]
	public void TimeAttackEndShowsCoinsGiftBarsScoresWithTheResultSound()
	{
		GameUIManager ui = Game(GameMode.TimeAttack);
		EndPanel(() => ui.TimeAttackEndUIActive(true), "TimeAttackEndPanel(Clone)", "/SpriteBar1", "/SpriteBar3");
		ui.SetTimeAttackScore(12);
		ui.SetTimeAttackBestScore(20);
		Assert.Equal("12|20", Text("TimeAttackEndPanel(Clone)/Score/ScoreText", "TimeAttackEndPanel(Clone)/Score/BestText"));
	}

	[Fact]
	public void ChallengeEndShowsCoinsAndGiftBarsWithTheResultSound()
	{
		GameUIManager ui = Game(GameMode.Challenge);
		EndPanel(() => ui.ChallengeEndUIActive(true), "ChallengeEndPanel", "/NextGiftTimeBar", "/NextGiftBar");
	}

	[Fact]
	public void MatchEndShowsWinDefeatOrDrawAndReportsWinAndDefeat()
	{
		GameUIManager ui = Game(GameMode.Match);
		string[] reports = { "ACHIEVEMENT_ID_MATCH_RESULT_A", "ACHIEVEMENT_ID_MATCH_RESULT_B" };
		// Results 0, 1 and 2 are win, defeat and draw, matching the On patterns "1100", "1010" and
		// "1001".
		for (int result = 0; result <= 2; result++)
		{
			Social.reported.Clear();
			ui.MatchEndUIActive(true, result);
			Assert.Equal(new[] { "1100", "1010", "1001" }[result], On("MatchEndPanel", "MatchEndPanel/Win", "MatchEndPanel/Defeat", "MatchEndPanel/Draw"));
			// Skip(result).Take(1) gives A for a win (0) and B for a defeat (1). Take(0) gives an
			// empty list for a draw (2), so a draw reports nothing.
			Assert.Equal(reports.Skip(result).Take(2 == result ? 0 : 1), Social.reported);
		}
	}

	[Fact]
	public void SetMatchEndInfoFillsTheSixLabelsWithADashForNoScore()
	{
		GameUIManager ui = Game(GameMode.Match);
		DataManager data = Singleton<DataManager>.Instance;
		data.goalPoint = 8;
		data.matchData.addCoin = 5;
		data.matchData.targetInfo = new DataManager.TargetInfo { Score = 11, Nickname = "you" };
		Singleton<HttpManager>.Instance.nickname = "me";
		// Before HttpManager.score is set, the WinScore label shows "-". After score is set to 40,
		// the same call writes "40".
		ui.SetMatchEndInfo();
		Assert.Equal("8|me|5|-|11|you", Text(new[] { "Score", "Nickname", "Coin", "WinScore", "TargetScore", "TargetNickname" }.Select(l => "MatchEndPanel/" + l + "Label").ToArray()));
		Singleton<HttpManager>.Instance.score = 40;
		ui.SetMatchEndInfo();
		Assert.Equal("40", Text("MatchEndPanel/WinScoreLabel"));
	}

	[Fact]
	public void FreeGiftPlaysResetTweensWithOneSoundThenShowsTheTableCoins()
	{
		GameUIManager ui = Game(GameMode.TimeAttack, true);
		string[] shown = { "FreeGiftPanel/WhiteSprite", "FreeGiftPanel/GoldBox/Cover", "FreeGiftPanel/bt_Play", "FreeGiftPanel/GoldBox/CoinSprite" };
		UITweener[] tweens = Node("FreeGiftPanel").GetComponentsInChildren<UITweener>(true);
		ui.FreeGiftUIActive(true);
		// This open and the next one both come before the tweens finish. The two FreeGift sounds
		// at the end mean this pair made one sound and the open after reopening made the other.
		ui.FreeGiftBoxOpen();
		ui.FreeGiftBoxOpen();
		Assert.True(ui.IsFreeBoxTween());
		// 1.1 seconds lets the box tweens finish, so IsFreeBoxTween turns false.
		Host.Step(1.1f);
		Assert.False(ui.IsFreeBoxTween());
		ui.FreeGiftBoxCoverActive(false);
		Assert.Equal("0011", On(shown));
		Assert.Equal("50", Text(shown[3] + "/Label"));
		// Reopening puts the panel back to its starting state: white sprite and cover on, button
		// and coins off, and every tween disabled with its factor at 0.
		ui.FreeGiftUIActive(true);
		Assert.Equal("1100", On(shown));
		Assert.All(tweens, t => Assert.False(t.enabled || 0 != t.tweenFactor));
		ui.FreeGiftBoxOpen();
		Assert.All(tweens, t => Assert.True(t.enabled));
		Assert.Equal(new[] { "FreeGift", "FreeGift" }, Played());
	}

	[Fact]
	public void PrizeOpensOnTheSelectionAndIsPrizeBoxTweenFollowsEitherCover()
	{
		GameUIManager ui = Game(GameMode.TimeAttack);
		// Both flags are cleared first, so the test can see PrizeUIActive set them back to true.
		ui.CanFreeGiftOpenSound = ui.CanFreeGiftCoinSound = false;
		ui.PrizeUIActive(true);
		Assert.Equal("110000", On(new[] { "", "/RandomSelectPanel", "/BallRandomBoxPanel", "/ChaRandomBoxPanel", "/BallResultPanel", "/ChaResultPanel" }.Select(p => "RandomPrizePanel" + p).ToArray()));
		Assert.True(ui.CanFreeGiftOpenSound && ui.CanFreeGiftCoinSound);
		foreach (string box in new[] { "RandomPrizePanel/BallRandomBoxPanel", "RandomPrizePanel/ChaRandomBoxPanel" })
		{
			Node(box).SetActive(true);
			// The first TweenPosition of each box is started by hand. IsPrizeBoxTween must track
			// either box: true while it runs and false 1.1 seconds later.
			Node(box).GetComponentsInChildren<TweenPosition>(true)[0].PlayForward();
			Assert.True(ui.IsPrizeBoxTween());
			Host.Step(1.1f);
			Assert.False(ui.IsPrizeBoxTween());
		}
	}

	[Theory]
	[InlineData("RandomPrizePanel/BallResultPanel/Back/", "Ball", "ball_02", "ACHIEVEMENT_ID_SAME_BALL")]
	[InlineData("RandomPrizePanel/ChaResultPanel/Back/", "Character", "cha_01", "ACHIEVEMENT_ID_SAME_CHARACTER")]
	public void PrizeResultSpendsAHundredAndSavesANewOneADuplicateOnlyReports(string back, string art, string file, string same)
	{
		GameUIManager ui = Game(GameMode.TimeAttack, true);
		// One Action per theory row lets the same steps cover both a ball draw and a character
		// draw.
		Action draw = "Ball" == art ? () => ui.PrizeBallResult(new BallTableData.Data { FILENAME = file, NAME = "Pick" }) : () => ui.PrizeCharacterResult(new ChaTableData.Data { FILENAME = file, NAME = "Pick" });
		Func<List<string>> owned = () => "Ball" == art ? Saved.ownBallList : Saved.ownCharacterList;
		// A draw costs 100 coins, so 250 becomes 150 after the first draw and 50 after the second.
		Saved.coin = 250;
		draw();
		Assert.Equal(file, Node(back + art).GetComponent<UITexture>().mainTexture.name);
		Assert.Equal("Pick|150", Text(back + "name", "CoinPanel/CoinSprite/CoinLabel"));
		Assert.True(Node(back + "new").activeSelf);
		// Reread comes before the owned-list check, so the new item must be in the saved file and
		// not only in memory.
		Reread();
		Assert.Equal(new[] { file }, owned());
		Social.reported.Clear();
		// A second draw of the same file hides the new mark and reports the same-item achievement
		// once. It still charges 100 coins and does not add to the owned list.
		draw();
		Assert.False(Node(back + "new").activeSelf);
		Assert.Equal(new[] { same }, Social.reported);
		Assert.Equal(50, Reread().coin);
		Assert.Single(owned());
	}

	[Fact]
	public void BallAddOwnsUnlocksAndSavesTheBallAndRebuildsTheReadyBackgrounds()
	{
		GameUIManager ui = Game(GameMode.TimeAttack, true);
		GameObject menu = Singleton<MenuUIManager>.Instance.gameObject;
		// Builds a slide item and a list item for ball_01 under the menu. BallAdd must unlock
		// both.
		Host.Build("Items", "Slide/ball_01:BallSlideItem\nList/ball_01:BallListItem").transform.parent = menu.transform;
		// The stale entry shows that the ready list is rebuilt, not appended to.
		Saved.BackgroundOpenReadyList.Add("stale");
		ui.BallAdd("ball_01");
		Assert.Equal(new[] { "background_01", "background_02" }, Saved.BackgroundOpenReadyList);
		Assert.False(menu.GetComponentsInChildren<BallSlideItem>(true)[0].bLock || menu.GetComponentsInChildren<BallListItem>(true)[0].bLock);
		FileGameData saved = Reread();
		// The ball must appear once in the saved owned list and once in the saved bought list.
		Assert.Equal(new[] { "ball_01", "ball_01" }, saved.ownBallList.Concat(saved.buyBallList));
	}

	[Fact]
	public void BackgroundOpenListsUnownedBackgroundsWhoseBallsAreAllOwned()
	{
		GameUIManager ui = Game(GameMode.TimeAttack, true);
		List<string> ready = Saved.BackgroundOpenReadyList;
		ready.Add("stale");
		// With no balls owned, only background_01 is ready. Once it is owned, ball_02 alone makes
		// nothing ready. Adding ball_01 makes background_02 and background_03 ready.
		ui.BackgroundOpen();
		Assert.Equal(new[] { "background_01" }, ready);
		Saved.ownBackgroundList.Add("background_01");
		Saved.ownBallList.Add("ball_02");
		ui.BackgroundOpen();
		Assert.Empty(ready);
		Saved.ownBallList.Add("ball_01");
		ui.BackgroundOpen();
		Assert.Equal(new[] { "background_02", "background_03" }, ready);
	}

	[Fact]
	public void SkillChaUIDefaultRemakesTheSkillCharacterAndSpendsASavedCount()
	{
		GameUIManager ui = Game(GameMode.TimeAttack, true);
		Saved.selectSkillCha = "cha_01";
		// Two saved uses: each SkillChaUIDefault spends one (2, then 1, then 0), and the call that
		// reaches 0 also empties selectSkillCha.
		Saved.ownSkillCount["cha_01"] = 2;
		ui.SkillChaUIDefault();
		GameObject first = GameObject.Find("cha_01");
		Assert.NotNull(first);
		Assert.Equal("000", On("SkillChaPanel/Skill1", "SkillChaPanel/Skill2", "SkillChaPanel/bt_SkillDunk"));
		Assert.Equal(0.5f, Node("SkillChaPanel/Count4").GetComponent<UISprite>().color.a);
		Assert.Equal("1", Text("SkillChaPanel/CountLabel"));
		Assert.Equal(1, Reread().ownSkillCount["cha_01"]);
		ui.SkillChaUIDefault();
		// Unity's overloaded == treats a destroyed object as null, so this proves the first
		// character was removed; only one cha_01 remains.
		Assert.True(null == first);
		Assert.Single(Host.SceneObjects(), go => "cha_01" == go.name);
		Assert.Equal("0", Text("SkillChaPanel/CountLabel"));
		Assert.Equal(new[] { "0", "" }, new[] { Reread().ownSkillCount["cha_01"].ToString(), Saved.selectSkillCha });
	}
}
