// The host's part, and no more: publishes the placeholder bundles (stubs/bundles) to a folder and
// points the game's bundle url at it, builds the patch scene, registers the Game scene and the
// Resources prefabs, sets the mode, steps frames until the Game scene is up or the game quits, and
// prints the active tree. The log is printed as it is written.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Each line below is a child path under the built root, with component type names after a
	/// colon; a line that starts with a bare colon lists the root's own components. That is why
	/// PatchUIManager sits on the root and finds ProgressBar and ProgressLabel as its direct
	/// children.
	/// </summary>
	const string PatchScene = @"
ProgressBar:UIProgressBar
ProgressLabel:UILabel
:PatchUIManager";

	/// <summary>
	/// The MatchPanel, MatchPausePanel and MatchEndPanel entries must all be present, because
	/// MatchUI.Load looks up each one without a null check. The ChallengePanel, ChallengeEndPanel
	/// and SkillChaPanel children are looked up only once their panel is found.
	/// </summary>
	const string GameUIRoot = @"
PausePanel/Pause
PausePanel/CountDown:UILabel
CollectionPanel/H1:TweenPosition
CollectionPanel/H1/On
CollectionPanel/H1/Off
CollectionPanel/I:TweenPosition
CollectionPanel/I/On
CollectionPanel/I/Off
CollectionPanel/G:TweenPosition
CollectionPanel/G/On
CollectionPanel/G/Off
CollectionPanel/H2:TweenPosition
CollectionPanel/H2/On
CollectionPanel/H2/Off
CollectionPanel/A:TweenPosition
CollectionPanel/A/On
CollectionPanel/A/Off
CollectionPanel/R:TweenPosition
CollectionPanel/R/On
CollectionPanel/R/Off
CollectionPanel/C:TweenPosition
CollectionPanel/C/On
CollectionPanel/C/Off
CoinPanel/CoinSprite/CoinLabel:UILabel
ScoreSpritePanel/Plus1Sprite
ScoreSpritePanel/Plus3Sprite
ScoreSpritePanel/Plus5Sprite
ScoreSpritePanel/Minus1Sprite
ScoreSpritePanel/ScoreLabel:UILabel
ScoreSpritePanel/BestScore:UILabel
WindPausePanel/WindBackSprite/Wind1_On
WindPausePanel/WindBackSprite/Wind1_Off
WindPausePanel/WindBackSprite/Wind2_On
WindPausePanel/WindBackSprite/Wind2_Off
WindPausePanel/WindBackSprite/Wind3_On
WindPausePanel/WindBackSprite/Wind3_Off
RandomPrizePanel/RandomSelectPanel
RandomPrizePanel/WhiteSpritePanel
RandomPrizePanel/BallRandomBoxPanel/BallRandomBox_Big/Cover:TweenPosition
RandomPrizePanel/ChaRandomBoxPanel/ChaRandomBox_Big/Cover:TweenPosition
RandomPrizePanel/BallResultPanel/Back/new
RandomPrizePanel/BallResultPanel/Back/Ball:UITexture
RandomPrizePanel/BallResultPanel/Back/name:UILabel
RandomPrizePanel/ChaResultPanel/Back/new
RandomPrizePanel/ChaResultPanel/Back/Character:UITexture
RandomPrizePanel/ChaResultPanel/Back/name:UILabel
FreeGiftPanel/GoldBox:TweenScale
FreeGiftPanel/GoldBox/Cover:TweenPosition
FreeGiftPanel/GoldBox/Sprite:TweenAlpha
FreeGiftPanel/GoldBox/CoinSprite/Label:UILabel
FreeGiftPanel/WhiteSprite:TweenAlpha
FreeGiftPanel/bt_Play
MatchPanel/CountDown:UILabel
MatchPanel/ScoreLabel:UILabel
MatchPanel/WindBackSprite/Wind1_On
MatchPanel/WindBackSprite/Wind1_Off
MatchPanel/WindBackSprite/Wind2_On
MatchPanel/WindBackSprite/Wind2_Off
MatchPanel/WindBackSprite/Wind3_On
MatchPanel/WindBackSprite/Wind3_Off
MatchPanel/Plus1Sprite
MatchPanel/Plus3Sprite
MatchPanel/Miss
MatchPanel/CleanShot3
MatchPanel/TargetDunkFx:TweenScale,TweenAlpha,TweenPosition
MatchPanel/TargetCleanFx:TweenScale,TweenAlpha
MatchPanel/DunkGage/Gage1
MatchPanel/DunkGage/Gage2
MatchPanel/DunkGage/Gage3
MatchPanel/DunkGage/Gage4
MatchPanel/DunkGage/Gage5
MatchPanel/DunkGage/Gage6
MatchPanel/DunkGage/Gage7
MatchPausePanel
MatchEndPanel/Win
MatchEndPanel/Defeat
MatchEndPanel/Draw
MatchEndPanel/ScoreLabel:UILabel
MatchEndPanel/NicknameLabel:UILabel
MatchEndPanel/CoinLabel:UILabel
MatchEndPanel/WinScoreLabel:UILabel
MatchEndPanel/TargetScoreLabel:UILabel
MatchEndPanel/TargetNicknameLabel:UILabel
ChallengePanel/Miss
ChallengePanel/CleanShot
ChallengePanel/DunkGage/Gage1
ChallengePanel/DunkGage/Gage2
ChallengePanel/DunkGage/Gage3
ChallengePanel/DunkGage/Gage4
ChallengePanel/DunkGage/Gage5
ChallengePanel/DunkGage/Gage6
ChallengePanel/DunkGage/Gage7
ChallengeEndPanel/CoinSprite/CoinLabel:UILabel
ChallengeEndPanel/NextGiftTimeBar
ChallengeEndPanel/NextGiftBar
SkillChaPanel/Skill1
SkillChaPanel/Skill2
SkillChaPanel/Count1:UISprite
SkillChaPanel/Count2:UISprite
SkillChaPanel/Count3:UISprite
SkillChaPanel/Count4:UISprite
SkillChaPanel/CountLabel:UILabel
SkillChaPanel/bt_SkillDunk";

	const string GameManager = @"
Character
:HighArcBackBoardSetting,ChaManager,Touch,BackgroundManager,GameUIManager";

	const string TimeAttackPanel = @"
TimeSprite/TimeLabel:UILabel
CleanCountBack/Signal1_On
CleanCountBack/Signal1_Off
CleanCountBack/Signal2_On
CleanCountBack/Signal2_Off
CleanCountBack/Signal3_On
CleanCountBack/Signal3_Off
LastShot
CleanShoot3
CleanShoot5
Miss
FeverSprite";

	const string TimeAttackEndPanel = @"
CoinSprite/CoinLabel:UILabel
SpriteBar1/Label:UILabel
SpriteBar2
SpriteBar3
Score/ScoreText:UILabel
Score/BestText:UILabel";

	const string DunkTextFx = @"
Score:UILabel
Coin/Label:UILabel
WhiteBack:TweenAlpha
Dunk:TweenScale";

	/// <summary>TimeAttack, Challenge or Match, then an optional bundle url.</summary>
	public static int Main(string[] args)
	{
		// Enum.Parse matches the name case-sensitively and throws on an unknown one, so a mistyped
		// mode ends the run before anything starts; with no arguments the mode is TimeAttack.
		GameMode mode = (GameMode)Enum.Parse(typeof(GameMode), 0 < args.Length ? args[0] : "TimeAttack");
		// FileGameData reads and writes its json in this folder, so saved coins and scores carry
		// over between runs.
		Application.persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "court-game");
		Directory.CreateDirectory(Application.persistentDataPath);
		// A second argument is taken as the bundle url as given and skips publishing; otherwise
		// the bundles beside the executable are published to a temp folder.
		string url = 1 < args.Length ? args[1] : Publish(Path.Combine(AppContext.BaseDirectory, "bundles"), Path.Combine(Path.GetTempPath(), "court-game-bundles"));

		bool up = Start(mode, url);
		foreach (GameObject go in Host.SceneObjects())
		{
			if (null == go.transform.parent && go.activeSelf)
			{
				PrintTree(go.transform, string.Empty);
			}
		}
		// The exit code is 0 when the Game scene loaded, and 1 when the game quit or the frame
		// limit ran out first.
		return up ? 0 : 1;
	}

	/// <summary>Publishes a folder of bundle groups and gives its url.</summary>
	public static string Publish(string source, string target)
	{
		BundlePublisher.Publish(source, target);
		return new Uri(Path.GetFullPath(target) + "/").AbsoluteUri;
	}

	/// <summary>A new engine with the game's scenes: true once the Game scene is up.</summary>
	public static bool Start(GameMode mode, string url)
	{
		Host.Reset();
		Register();
		// The mode and url are set before the patch scene is built, since PatchUIManager.Start
		// begins the version check at once. Singleton objects are kept across scene loads, so both
		// values reach the Game scene.
		Talmeria.Up.Singleton<DataManager>.Instance.gameMode = mode;
		Talmeria.Up.Singleton<AssetBundleManager>.Instance.url = url;
		// From here PatchUIManager drives the run: version check, then download, then LoadBundle
		// and LoadLevel("Game"), which runs BuildGame; its exit popup calls Application.Quit
		// instead.
		Host.Build("PatchUI", PatchScene);
		// Enough frames to outlast the patch's own time limits on a server that stalls.
		Host.StepUntil(() => "Game" == Application.loadedLevelName || Host.quit, 200000);
		return "Game" == Application.loadedLevelName;
	}

	/// <summary>The shaders, the Resources prefabs and the Game scene.</summary>
	public static void Register()
	{
		Host.shaders["Standard"] = new Shader("Standard");
		// The keys are the paths the game passes to Resources.Load, such as UI/TimeAttackPanel;
		// each prefab is built with the extra true flag, which the scene roots leave off.
		Host.resources["UI/TimeAttackPanel"] = Host.Build("TimeAttackPanel", TimeAttackPanel, true);
		Host.resources["UI/TimeAttackEndPanel"] = Host.Build("TimeAttackEndPanel", TimeAttackEndPanel, true);
		Host.resources["UI/Dunk_Textfx"] = Host.Build("Dunk_Textfx", DunkTextFx, true);
		for (int level = 1; level <= 3; level++)
		{
			Host.resources["WindFx/WindFx_Lv" + level] = Host.Build("WindFx_Lv" + level, string.Empty, true);
		}
		// MenuUIManager.SetSkyBox loads "Skybox/" plus the background name, so the default
		// currentBackground of background_01 resolves to this key.
		Host.resources["Skybox/background_01"] = new Material(new Shader("Skybox/6 Sided"));
		// The Game level is a builder rather than a prefab; Application.LoadLevel("Game") from
		// PatchDownLoadEnd is what runs BuildGame.
		Host.levels["Game"] = BuildGame;
	}

	static void BuildGame()
	{
		Host.Build("UI Root_Game", GameUIRoot);
		// The root carries ChaManager, HighArcBackBoardSetting and the other managers, so their
		// Instance calls below return these scene components.
		GameObject manager = Host.Build("GameManager", GameManager);
		Talmeria.Up.Singleton<ChaManager>.Instance.chaObj = manager.transform.FindChild("Character").gameObject;
		Talmeria.Up.Singleton<HighArcBackBoardSetting>.Instance.minHeight = 0;
		Talmeria.Up.Singleton<HighArcBackBoardSetting>.Instance.maxHeight = 60;
		// GamePlayManager has no component on the GameManager root, so this Instance call makes a
		// new object named GamePlayManager to hold the clips.
		Talmeria.Up.Singleton<GamePlayManager>.Instance.audioResult = new AudioClip { name = "Result" };
		Talmeria.Up.Singleton<GamePlayManager>.Instance.audioFreeGift = new AudioClip { name = "FreeGift" };
	}

	static void PrintTree(Transform node, string indent)
	{
		// Passing true also returns inactive components and those of descendants, so the check
		// keeps only this node's own ones and drops its Transform.
		string components = string.Empty;
		foreach (Component c in node.gameObject.GetComponentsInChildren<Component>(true))
		{
			if (c.gameObject == node.gameObject && false == c is Transform)
			{
				components += " " + c.GetType().Name;
			}
		}
		UILabel label = node.GetComponent<UILabel>();
		// For example, a node Score at depth one whose UILabel shows "12" prints as two spaces
		// then Score UILabel "12"; newlines are escaped so each node stays on one line.
		Console.WriteLine(indent + node.name + components + (null != label && 0 < label.text.Length ? " \"" + label.text.Replace("\n", "\\n") + "\"" : string.Empty));
		// Each level deeper adds two spaces of indent, and an inactive child is left out together
		// with its whole subtree.
		for (int i = 0; i < node.childCount; i++)
		{
			if (node.GetChild(i).gameObject.activeSelf)
			{
				PrintTree(node.GetChild(i), indent + "  ");
			}
		}
	}
}
