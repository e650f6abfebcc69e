/*
 * Hud builds the Game scene for a mode in one of two ways: by registering, setting the mode and
 * loading the level, or by starting through the patch screen with published bundles. It also turns
 * scene state into short strings: On gives 1 or 0 per object, Text joins label texts with "|", and
 * Lights reads three On/Off slot pairs. HudTests drive GameUIManager and its peers and compare
 * those strings, using Flash and Host.Step to check how long sprites stay up. Every test begins
 * with Game, so each starts on a new engine.
 */
using System;
using System.Linq;
using Talmeria.Up;
using UnityEngine;
using Xunit;
using static Hud;

/// <summary>The example's Game scene in a mode: bare, or with the bundles through the patch screen.</summary>
static class Hud
{
	/// <summary>
	/// These are the prefixes of the two wind indicators. Lights appends the slot number and _On or
	/// _Off to them.
	/// </summary>
	public const string Wind = "WindPausePanel/WindBackSprite/Wind", MatchWind = "MatchPanel/WindBackSprite/Wind";

	public static GameUIManager Game(GameMode mode, bool bundles = false, Action before = null)
	{
		string folder = Engine.Fresh();
		// before runs after the engine is reset but before the scene loads, so any values it sets
		// are in place for the HUD's first draw.
		before?.Invoke();
		if (bundles)
		{
			// With bundles, Start goes through the patch screen and returns whether it reached the
			// game.
			Assert.True(Program.Start(mode, Engine.Bundles(folder)));
		}
		else
		{
			// Without bundles, the mode must be set before LoadLevel. The single step lets the
			// scene's objects start.
			Program.Register();
			Singleton<DataManager>.Instance.gameMode = mode;
			Application.LoadLevel("Game");
			Host.Step();
		}
		return Singleton<GameUIManager>.Instance;
	}

	public static FileGameData Saved
	{
		// The singleton is read on every access, so after Reread this returns the newly made
		// instance.
		get { return Singleton<FileGameData>.Instance; }
	}

	public static Transform Find(string path)
	{
		// Paths are relative to UI Root_Game. FindChild gives null for a missing path; Find passes
		// that null on, while Node then throws.
		return GameObject.Find("UI Root_Game").transform.FindChild(path);
	}

	public static GameObject Node(string path)
	{
		return Find(path).gameObject;
	}

	/// <summary>The objects' activeSelf as 1 or 0.</summary>
	public static string On(params string[] paths)
	{
		return string.Concat(paths.Select(p => Node(p).activeSelf ? '1' : '0'));
	}

	/// <summary>The labels' texts joined by "|".</summary>
	public static string Text(params string[] paths)
	{
		return string.Join("|", paths.Select(p => Node(p).GetComponent<UILabel>().text));
	}

	/// <summary>Slots 1 to 3 of prefix + i + "_On" / "_Off": 1 On, 0 Off, _ neither, ? both.</summary>
	public static string Lights(string prefix)
	{
		// The index is 1 if the On object is active plus 2 if the Off object is active, used on
		// "_10?". Neither active gives "_", On only gives "1", Off only gives "0", both give "?".
		// For example, a slot with only Off active gives index 2, which is "0".
		return string.Concat(Enumerable.Range(1, 3).Select(i => "_10?"[(Node(prefix + i + "_On").activeSelf ? 1 : 0) + (Node(prefix + i + "_Off").activeSelf ? 2 : 0)]));
	}

	/// <summary>The wind effects in the scene.</summary>
	public static string[] WindFx()
	{
		// Effects are matched by name prefix across all scene objects, so clones such as
		// WindFx_Lv2(Clone) are counted.
		return Host.SceneObjects().Select(go => go.name).Where(n => n.StartsWith("WindFx")).ToArray();
	}

	/// <summary>Raises the wind at a step; gives the wind effects then.</summary>
	public static string[] SetWind(int step)
	{
		// Sets the step directly, then raises setWindEvent. The ?. skips the raise when nothing is
		// subscribed.
		Singleton<WindManager>.Instance.GetWindInfo().step = step;
		Singleton<WindManager>.Instance.setWindEvent?.Invoke();
		return WindFx();
	}

	/// <summary>Runs show: its sprites are up for a second, then down.</summary>
	public static void Flash(Action show, params string[] paths)
	{
		show();
		// 0.9 seconds falls inside the one second and 0.9 + 0.2 = 1.1 falls past it. Searching the
		// On string checks every path at once.
		Host.Step(0.9f);
		Assert.DoesNotContain('0', On(paths));
		Host.Step(0.2f);
		Assert.DoesNotContain('1', On(paths));
	}

	/// <summary>The saved data read back from its file.</summary>
	public static FileGameData Reread()
	{
		// Destroying the singleton's object makes the next Saved access create a new FileGameData,
		// which reads its values back from the file.
		UnityEngine.Object.Destroy(Saved.gameObject);
		return Saved;
	}
}

public class HudTests
{
	/// <summary>
	/// TA is the time-attack panel clone, and Signal is the prefix of its three clean-count lights.
	/// </summary>
	const string TA = "TimeAttackPanel(Clone)", Score = "ScoreSpritePanel/", M = "MatchPanel/", Signal = TA + "/CleanCountBack/Signal";

	[Fact]
	public void LoadShowsTheTimeAttackHud()
	{
		// Coin, best score and play time are set inside before, so the first HUD draw shows them.
		Game(GameMode.TimeAttack, false, () =>
		{
			Saved.coin = 12;
			Saved.timeAttackBestScore = 7;
			Singleton<DataManager>.Instance.timeAttackData.PlayTime = 45;
		});
		Assert.Equal("1111", On("ScoreSpritePanel", "WindPausePanel", "CoinPanel", TA));
		Assert.DoesNotContain('1', On("TimeAttackEndPanel(Clone)", "MatchPanel", "MatchEndPanel", "ChallengeEndPanel", "RandomPrizePanel", "FreeGiftPanel", "PausePanel"));
		Assert.Equal("45|Best 7|12", Text(TA + "/TimeSprite/TimeLabel", Score + "BestScore", "CoinPanel/CoinSprite/CoinLabel"));
	}

	[Fact]
	public void LoadShowsTheChallengeHudWithoutTimeAttackPanels()
	{
		Game(GameMode.Challenge, false, () => Saved.challengeBestScore = 4);
		Assert.Equal("111", On("ScoreSpritePanel", "WindPausePanel", "CoinPanel"));
		// With ??, the assert holds only if both time-attack panels are missing.
		Assert.Null(Find(TA) ?? Find("TimeAttackEndPanel(Clone)"));
		Assert.Equal("Best 4", Text(Score + "BestScore"));
	}

	[Fact]
	public void LoadShowsTheMatchPanelAndItsCountDownOnlyWhenAsked()
	{
		GameUIManager ui = Game(GameMode.Match);
		// In match mode only MatchPanel is on at load. Its CountDown stays off until
		// MatchCountDownActive(true).
		Assert.Equal("00010", On("ScoreSpritePanel", "WindPausePanel", "CoinPanel", "MatchPanel", M + "CountDown"));
		ui.MatchCountDownActive(true);
		ui.MatchCountDown(3);
		Assert.Equal("3", Text(M + "CountDown"));
		Assert.True(Node(M + "CountDown").activeSelf);
		ui.MatchCountDownActive(false);
		Assert.False(Node(M + "CountDown").activeSelf);
	}

	[Fact]
	public void CoinLabelFollowsUpdateCoin()
	{
		Game(GameMode.Challenge);
		// UpdateCoin adds a change to the fresh save's coins: 30 then -5 leaves 25.
		Singleton<GamePlayManager>.Instance.UpdateCoin(30);
		Singleton<GamePlayManager>.Instance.UpdateCoin(-5);
		Assert.Equal("25", Text("CoinPanel/CoinSprite/CoinLabel"));
	}

	[Fact]
	public void ScoreDrawWritesTheScoreLabel()
	{
		Game(GameMode.TimeAttack).ScoreDraw(12);
		Assert.Equal("12", Text(Score + "ScoreLabel"));
	}

	[Fact]
	public void ScoreDrawInMatchWritesTheMatchLabelAndSendsEachDraw()
	{
		GameUIManager ui = Game(GameMode.Match);
		ui.ScoreDraw(12);
		ui.ScoreDraw(12);
		// In match mode the match label shows 12, while the shared score label stays at 0.
		Assert.Equal("12|0", Text(M + "ScoreLabel", Score + "ScoreLabel"));
		PhotonView view = Singleton<PhotonManager>.Instance.GetComponent<PhotonView>();
		// Both draws send, even though the score is the same. Each sent entry holds the call name,
		// the target and the score.
		Assert.Equal(2, view.sent.Count);
		Assert.Equal(new[] { "ScoreReceive", "Others", "12" }, view.sent[1].Select(o => o.ToString()));
	}

	[Theory]
	[InlineData(GameMode.TimeAttack, Hud.Wind)]
	[InlineData(GameMode.Match, Hud.MatchWind)]
	public void WindDrawShowsEachStepOnTheModesSpritesWithItsEffect(GameMode mode, string sprites)
	{
		Game(mode);
		foreach (int step in new[] { 3, 1, 2, 0 })
		{
			// Steps come in mixed order, so each call must turn slots off as well as on. Step 0
			// leaves no effect, and step 2 shows WindFx_Lv2 and lights "110".
			Assert.Equal(0 == step ? new string[0] : new[] { "WindFx_Lv" + step + "(Clone)" }, SetWind(step));
			Assert.Equal(new string('1', step) + new string('0', 3 - step), Lights(sprites));
		}
	}

	[Fact]
	public void WindDrawTurnsArrowsAndEffectByCameraFrontAndYaw()
	{
		Game(GameMode.Challenge);
		// The character's yaw is 30. The effect faces 120 when bFront is false and -60 when it is
		// true, that is 30 ± 90. The arrows face 180 when the camera index matches bFront and 0
		// when they differ.
		Singleton<ChaManager>.Instance.chaObj.transform.eulerAngles = new Vector3(0, 30, 0);
		// camera index, front, arrow yaw, effect yaw
		foreach (int[] c in new[] { new[] { 0, 0, 180, 120 }, new[] { 0, 1, 0, -60 }, new[] { 1, 1, 180, -60 }, new[] { 1, 0, 0, 120 } })
		{
			Singleton<ChaManager>.Instance.cameraPosIndex = c[0];
			Singleton<WindManager>.Instance.GetWindInfo().bFront = 1 == c[1];
			SetWind(2);
			Assert.Equal(new float[] { c[2], c[2], c[3] }, new[] { Node(Hud.Wind + "1_On").transform.eulerAngles.y, Node(Hud.Wind + "3_Off").transform.eulerAngles.y, GameObject.Find("WindFx_Lv2(Clone)").transform.eulerAngles.y });
		}
	}

	[Fact]
	public void CleanShootCountDrawShowsZeroToThreeSignals()
	{
		Game(GameMode.TimeAttack);
		foreach (int count in new[] { 3, 1, 2, 0 })
		{
			// The count goes to the HUD through this event. A count of 2 lights "110".
			Singleton<DataManager>.Instance.cleanShootCountEvent(count);
			Assert.Equal(new string('1', count) + new string('0', 3 - count), Lights(Signal));
		}
	}

	[Fact]
	public void WindDefaultResetsBothWindIndicatorsAndTheEffect()
	{
		GameUIManager ui = Game(GameMode.TimeAttack);
		SetWind(3);
		// A match wind light is turned on by hand, so WindDefault is seen to clear the match
		// indicator too, even in time-attack mode.
		Node(Hud.MatchWind + "2_On").SetActive(true);
		ui.WindDefault();
		Assert.Equal("000000", Lights(Hud.Wind) + Lights(Hud.MatchWind));
		Assert.Empty(WindFx());
	}

	[Fact]
	public void DunkWindDefaultResetsLettersWindAndBothGauges()
	{
		GameUIManager ui = Game(GameMode.Challenge);
		string[] letters = { "H1", "I", "G", "H2", "A", "R", "C" }, gauges = { "ChallengePanel/DunkGage/Gage7", M + "DunkGage/Gage1" };
		SetWind(1);
		// Every letter's On sprite, both gauges and one match wind light are forced on before the
		// reset.
		foreach (string path in letters.Select(l => "CollectionPanel/" + l + "/On").Concat(gauges).Append(Hud.MatchWind + "1_On"))
		{
			Node(path).SetActive(true);
		}
		ui.challengeUI.dunkGage = 5;
		ui.matchUI.dunkGage = 3;
		ui.DunkWindDefault();
		Assert.All(letters, l => Assert.Equal("01", On("CollectionPanel/" + l + "/On", "CollectionPanel/" + l + "/Off")));
		Assert.Equal("00", On(gauges));
		Assert.Equal(0, ui.challengeUI.dunkGage + ui.matchUI.dunkGage);
		Assert.Equal("000000", Lights(Hud.Wind) + Lights(Hud.MatchWind));
		Assert.Empty(WindFx());
	}

	[Fact]
	public void TimeAttackUIDefaultResetsWindSignalsAndTime()
	{
		GameUIManager ui = Game(GameMode.TimeAttack);
		SetWind(2);
		Singleton<DataManager>.Instance.cleanShootCountEvent(3);
		// The time is set to "5" so the reset to "60" can be seen.
		ui.TimeAttackTimeText = "5";
		ui.TimeAttackUIDefault();
		Assert.Equal("000", Lights(Hud.Wind));
		Assert.DoesNotContain('1', Lights(Signal));
		Assert.Equal("60", ui.TimeAttackTimeText);
		Assert.Empty(WindFx());
	}

	[Fact]
	public void GoalSpritesInTimeAttackShowForASecondFeverWithPlusFive()
	{
		GameUIManager ui = Game(GameMode.TimeAttack);
		// Each Flash keeps its sprites up for about one second. A miss shows Miss and Minus1, a
		// clean shot shows 3, and a clean shot during fever shows 5.
		Flash(() => ui.GoalSpriteDraw(BallFinishType.Miss), TA + "/Miss", Score + "Minus1Sprite");
		Flash(() => ui.GoalSpriteDraw(BallFinishType.Normal), Score + "Plus1Sprite");
		Flash(() => ui.GoalSpriteDraw(BallFinishType.Clean), TA + "/CleanShoot3", Score + "Plus3Sprite");
		Singleton<DataManager>.Instance.bFever = true;
		Flash(() => ui.GoalSpriteDraw(BallFinishType.Clean), TA + "/CleanShoot5", Score + "Plus5Sprite");
		Flash(ui.LastShotDraw, TA + "/LastShot");
	}

	[Fact]
	public void GoalSpritesInMatchShowForASecond()
	{
		GameUIManager ui = Game(GameMode.Match);
		Flash(() => ui.GoalSpriteDraw(BallFinishType.Miss), M + "Miss");
		Flash(() => ui.GoalSpriteDraw(BallFinishType.Normal), M + "Plus1Sprite");
		Flash(() => ui.GoalSpriteDraw(BallFinishType.Clean), M + "CleanShot3", M + "Plus3Sprite");
	}

	[Fact]
	public void GoalSpritesInChallengeShowForASecondAndAMissEndsTheChallenge()
	{
		GameUIManager ui = Game(GameMode.Challenge);
		Flash(() => ui.GoalSpriteDraw(BallFinishType.Normal), Score + "Plus1Sprite");
		// In challenge mode a clean shot still shows Plus1, with CleanShot beside it.
		Flash(() => ui.GoalSpriteDraw(BallFinishType.Clean), Score + "Plus1Sprite", "ChallengePanel/CleanShot");
		// A goal point of 9 beats the saved best of 4. The miss that ends the challenge opens its
		// end panel and writes 9 to the file.
		Saved.challengeBestScore = 4;
		Singleton<DataManager>.Instance.goalPoint = 9;
		Flash(() => ui.GoalSpriteDraw(BallFinishType.Miss), "ChallengePanel/Miss");
		Assert.True(Node("ChallengeEndPanel").activeSelf);
		Assert.Equal(9, Reread().challengeBestScore);
	}

	[Fact]
	public void PauseShowsThePanelCountsDownFromTwoAndHides()
	{
		GameUIManager ui = Game(GameMode.TimeAttack);
		string[] pause = { "PausePanel", "PausePanel/Pause", "PausePanel/CountDown" };
		// With these arguments the Pause sprite is off and the countdown is on, starting at "2".
		ui.PauseActive(false, true);
		Assert.Equal("01", On(pause[1], pause[2]));
		Assert.Equal("2", Text(pause[2]));
		ui.PauseCountDown("1");
		Assert.Equal("1", Text(pause[2]));
		ui.PauseActive(true, false);
		Assert.Equal("110", On(pause));
		ui.PauseActive(false, false);
		Assert.False(Node(pause[0]).activeSelf);
	}

	[Fact]
	public void MatchTargetDunkFxShrinksInAndItsTweenCallsRetuneIt()
	{
		GameUIManager ui = Game(GameMode.Match);
		GameObject fx = Node(M + "TargetDunkFx");
		TweenPosition move = fx.GetComponent<TweenPosition>();
		// The effect starts at scale 2 and visible, with its move tween still off. After 1.1
		// seconds, MatchTargetDunkTweenPosition puts it at scale 1 and x 260.
		ui.MatchTargetDunkFx();
		Assert.True(fx.activeSelf && false == move.enabled);
		Assert.Equal(new Vector3(2, 2, 1), fx.transform.localScale);
		Host.Step(1.1f);
		ui.MatchTargetDunkTweenPosition();
		Assert.Equal(new float[] { 1, 260 }, new[] { fx.transform.localScale.x, fx.transform.localPosition.x });
		Host.Step(0.2f);
		ui.MatchTargetDunkTweenRePosition(300, 320, 0.5f);
		Assert.Equal(new[] { 300, 320, 0.5f, 280 }, new[] { move.from.x, move.to.x, move.duration, fx.transform.localPosition.x });
		ui.MatchTargetDunkTweenReScale(3, 4, 0.5f);
		Host.Step(0.6f);
		Assert.Equal(new Vector3(3, 4, 1), fx.transform.localScale);
		ui.MatchTargetDunkFxEnd();
		Assert.False(fx.activeSelf || move.enabled);
	}

	[Fact]
	public void MatchTargetCleanFxRestartsItsTweensEachTime()
	{
		GameUIManager ui = Game(GameMode.Match);
		GameObject fx = Node(M + "TargetCleanFx");
		ui.MatchTargetCleanFx();
		Host.Step(1.1f);
		ui.MatchTargetCleanFx();
		Assert.True(fx.activeSelf);
		// A second call after the tweens have finished must re-enable both and reset them to
		// factor 0.
		Assert.All(new UITweener[] { fx.GetComponent<TweenScale>(), fx.GetComponent<TweenAlpha>() }, t => Assert.True(t.enabled && 0 == t.tweenFactor));
		ui.MatchTargetCleanFxEnd();
		Assert.False(fx.activeSelf);
	}

	[Fact]
	public void DunkTextFxShowsScoreAndCoinForOneAndAHalfSeconds()
	{
		Game(GameMode.TimeAttack).DunkTextFx(3, 20);
		Assert.Equal("+3|+20", Text("Dunk_Textfx(Clone)/Score", "Dunk_Textfx(Clone)/Coin/Label"));
		// The text effect is still there at 1.4 seconds and gone at 1.6, which places its lifetime
		// between the two.
		Host.Step(1.4f);
		Assert.NotNull(Find("Dunk_Textfx(Clone)"));
		Host.Step(0.2f);
		Assert.Null(Find("Dunk_Textfx(Clone)"));
	}
}
