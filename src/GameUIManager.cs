/*
 * Builds and drives the in-game HUD for three game modes. Awake on the live singleton calls Load,
 * which finds the "UI Root_Game" object and caches child widgets by name through the *Load
 * helpers; it creates the time-attack panels only in TimeAttack mode, subscribes to coin, wind and
 * clean-shot events, hides every popup and then shows the panels for the current mode. Gameplay
 * code then calls the public methods to redraw score, wind, pause, prize, free-gift and
 * match-effect widgets, and these methods share the cached fields, the wind effect instances and
 * two sound flags. Many draw methods read DataManager's game mode on each call to choose between
 * the widgets held in matchUI and the shared score and wind widgets. Short pop-up sprites are
 * shown by coroutines that hide them one second later, and prize results also update and save
 * owned-item lists in FileGameData.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameUIManager : Talmeria.Up.Singleton<GameUIManager>
{
	/// <summary>
	/// Root of the game UI hierarchy. Every *Load helper and the runtime-instantiated panels are
	/// found under it or parented to it, so it must be set before any of them run.
	/// </summary>
	private GameObject pnRootObj;
	/// <summary>
	/// Pause panel, which holds two alternate children: the "Pause" screen and the "CountDown"
	/// label. PauseActive switches between them.
	/// </summary>
	private GameObject pnPauseObj;
	private GameObject PauseObj;
	private GameObject lbPauseCountDownObj;

	/// <summary>
	/// Prize panel; its active state is what IsPrize reports.
	/// </summary>
	private GameObject pnPrizeObj;
	/// <summary>
	/// The public prize sub-panels are assigned in PrizeLoad from named children, so values set in
	/// the Inspector are replaced at load.
	/// </summary>
	public GameObject pnPrizeWhiteSpriteObj;
	public GameObject pnBallRandomBoxObj;
	public GameObject pnChaRandomBoxObj;
	public GameObject pnBallResultObj;
	public GameObject pnChaResultObj;
	private GameObject spPrizeBallNewObj;
	private UITexture txPrizeBall;
	private UILabel lbPrizeBall;
	/// <summary>
	/// Cover objects of the big ball and character boxes; IsPrizeBoxTween polls their position
	/// tweens.
	/// </summary>
	private GameObject prizeBallCoverObj;
	private GameObject prizeCharacterCoverObj;
	
	private GameObject spPrizeCharacterNewObj;
	private UITexture txPrizeCharacter;
	private UILabel lbPrizeCharacter;
	
	private GameObject pnCoinObj;
	private GameObject spCoin;
	private GameObject lbCoinText;
	
	/// <summary>
	/// Free-gift panel and its gold box parts. FreeGiftUIActive rewinds their tweens,
	/// FreeGiftBoxOpen plays them, and FreeGiftBoxCoverActive reveals the coin result.
	/// </summary>
	private GameObject pnFreeGiftObj;
	private GameObject spGoldBox;
	private GameObject spGoldBoxCover;
	private GameObject spGoldBoxEffect;
	private GameObject spGoldBoxWhiteEffect;
	private GameObject btGoldBoxPlay;
	private GameObject spGoldBoxCoin;
	
	/// <summary>
	/// Non-match wind indicator: three On/Off sprite pairs. In Match mode WindDraw uses the
	/// matching pairs in matchUI instead.
	/// </summary>
	private GameObject pnWindPause;
	private GameObject spWind1_On;
	private GameObject spWind1_Off;
	private GameObject spWind2_On;
	private GameObject spWind2_Off;
	private GameObject spWind3_On;
	private GameObject spWind3_Off;
	/// <summary>
	/// Set in WindLoad from the world euler angles of Wind1_On. WindDraw applies it to all six
	/// indicators for one wind direction and uses a fixed 180-degree yaw for the other.
	/// </summary>
	public Vector3 windAngles;
	/// <summary>
	/// Wind effect prefabs loaded from Resources in WindLoad. They serve only as templates for
	/// Instantiate.
	/// </summary>
	private GameObject windFx1ObjOrigin;
	private GameObject windFx2ObjOrigin;
	private GameObject windFx3ObjOrigin;
	/// <summary>
	/// Live wind effect instances. At most one is non-null after WindDraw, and every reset method
	/// destroys whichever exist and nulls the field, so a stale effect never survives a redraw.
	/// </summary>
	private GameObject windFx1Obj;
	private GameObject windFx2Obj;
	private GameObject windFx3Obj;
	
	/// <summary>
	/// Score panel with the score label, the best-score label and the +1/+3/+5/-1 pop-up sprites
	/// that the goal coroutines toggle.
	/// </summary>
	private GameObject pnScoreObj;
	private GameObject lbScoreText;
	private GameObject lbBestScoreText;
	private GameObject spPlus1;
	private GameObject spPlus3;
	private GameObject spPlus5;
	private GameObject spMinus1;
	
	private GameObject pnCollectionObj;
	/// <summary>
	/// Collection panel children. CollectionLoad reassigns them by name and disables their position
	/// tweens; DunkWindDefault turns each one's "On" child off and its "Off" child on.
	/// </summary>
	public GameObject H1Obj;
	public GameObject IObj;
	public GameObject GObj;
	public GameObject H2Obj;
	public GameObject AObj;
	public GameObject RObj;
	public GameObject CObj;

	/// <summary>
	/// Guards for one-shot sounds. PrizeUIActive(true) and FreeGiftUIActive(true) set both to true,
	/// and FreeGiftBoxOpen clears the open flag after it plays, so the open sound plays at most
	/// once per showing.
	/// </summary>
	public bool CanFreeGiftOpenSound = true;	
	public bool CanFreeGiftCoinSound = true;	

	//TimeAttack-----------------------------------------------------------------
	private GameObject pnTimeAttackObj;
	/// <summary>
	/// Created only by TimeAttackEndLoad, so it stays unset in other modes.
	/// TimeAttackEndUIActive(true) and the end-score setters depend on it.
	/// </summary>
	public GameObject pnTimeAttackEndObj;
	private GameObject lbTimeAttackTimeText;
	private GameObject spFever;
	private GameObject cleanShoot1_On;
	private GameObject cleanShoot1_Off;
	private GameObject cleanShoot2_On;
	private GameObject cleanShoot2_Off;
	private GameObject cleanShoot3_On;
	private GameObject cleanShoot3_Off;
	private GameObject spTimeAttackLastShot;
	private GameObject spTimeAttackCleanShot3;
	private GameObject spTimeAttackCleanShot5;
	private GameObject spTimeAttackMiss;
		
	private GameObject lbTimeAttackEndScoreText;
	private GameObject lbTimeAttackEndBestScoreText;	
	/// <summary>
	/// The three end-screen bars (SpriteBar1..3) come from the instantiated end panel.
	/// TimeAttackEndUIActive shows either the countdown bar or the next-gift bar, never both.
	/// </summary>
	public GameObject spTimeAttackEndNextGiftTimeBar;
	public GameObject spTimeAttackEndPrizeBar;
	public GameObject spTimeAttackEndNextGiftBar;	
	private GameObject lbTimeAttackEndNextGiftTime;
	
	/// <summary>
	/// Helper holders for the match, challenge and skill-character widgets. Load calls each one's
	/// Load with the UI root, and many methods here reach into their fields directly.
	/// </summary>
	public MatchUI matchUI = new MatchUI();
	public ChallengeUI challengeUI = new ChallengeUI();
	public GameSkillChaUI gameSkillChaUI = new GameSkillChaUI();
	

	/// <summary>
	/// True while the free-gift panel itself is active. This uses activeSelf, so it ignores whether
	/// a parent is hidden.
	/// </summary>
	public bool IsFreeGift
	{
		get { return pnFreeGiftObj.activeSelf; }
		
	}
	
	public bool IsPrize
	{
		get { return pnPrizeObj.activeSelf; }
		
	}
	
	/// <summary>
	/// Text of the next-gift countdown label on the time-attack end screen. Reading gives an empty
	/// string when the label object or its UILabel is missing. Writing is silently dropped in that
	/// case; otherwise the text is set and ProcessText is called so the label updates at once.
	/// </summary>
	public string TimeAttackEndNextGiftTime
	{
		get
		{
			if (null == lbTimeAttackEndNextGiftTime)
				return string.Empty;
			
			UILabel lb = lbTimeAttackEndNextGiftTime.GetComponent<UILabel>();
			if ( lb )
				return lb.text;
			
			return string.Empty;
		}
		set
		{
			if (lbTimeAttackEndNextGiftTime)
			{
				UILabel lb = lbTimeAttackEndNextGiftTime.GetComponent<UILabel>();
				if ( lb )
				{
					lb.text = value;
					lb.ProcessText();
				}
			}
		}
	}
	
	/// <summary>
	/// Text of the time-attack clock label. It has the same missing-label behaviour as
	/// TimeAttackEndNextGiftTime, and TimeDefaultDraw writes it on load and on reset.
	/// </summary>
	public string TimeAttackTimeText
	{
		get
		{
			if (null == lbTimeAttackTimeText)
				return string.Empty;
			
			UILabel lb = lbTimeAttackTimeText.GetComponent<UILabel>();
			if ( lb )
				return lb.text;
			
			return string.Empty;
		}
		set
		{
			if (lbTimeAttackTimeText)
			{
				UILabel lb = lbTimeAttackTimeText.GetComponent<UILabel>();
				if ( lb )
				{
					lb.text = value;
					lb.ProcessText();
				}
			}
		}
	}
	
	//=================================================================================
	// Basic - Method.
	//=================================================================================		
	protected override void Awake() 
	{
		// The base Awake sets up instance_. Any extra copy of this component skips Load, so only
		// the registered singleton caches widgets and subscribes to events.
		base.Awake();
		
		if (this != instance_)
		{
			return;
		}
				
		Load();
	}
	
	/// <summary>
	/// The order of steps matters. matchUI.Load runs before any step that touches matchUI wind or
	/// count-down objects. PauseLoad runs before PauseActive, and the event handlers are attached
	/// only after the widgets they draw are cached. If the root is missing, everything returns
	/// early and every cached field stays unset.
	/// </summary>
	public void Load()
	{
		pnRootObj = GameObject.Find("UI Root_Game");
		if (null == pnRootObj) 
		{
			Debug.Log("Game uiRoot null");
			return;
		}
		
		matchUI.Load(pnRootObj);	
		
		CollectionLoad();	
		CoinLoad();
		ScoreLoad();
		WindLoad();
		
		TimeAttackLoad();
		TimeAttackEndLoad();
		PrizeLoad();
		FreeGiftLoad();
		
		challengeUI.Load(pnRootObj);
		gameSkillChaUI.Load(pnRootObj);
		PauseLoad();
		
		// These subscriptions make coin, wind and clean-shot changes redraw the HUD without
		// polling. They are added once for each Load call.
		Talmeria.Up.Singleton<GamePlayManager>.Instance.coinUpdateEvent += CoinDraw;
		Talmeria.Up.Singleton<WindManager>.Instance.setWindEvent += WindDraw;		
		Talmeria.Up.Singleton<DataManager>.Instance.cleanShootCountEvent += CleanShootCountDraw;
		
		// Every popup starts hidden whatever the mode; the switch below then turns on the per-mode
		// panels.
		TimeAttackEndUIActive(false);
		PrizeUIActive(false);
		FreeGiftUIActive(false);
		ChallengeEndUIActive(false);
		MatchUIActive(false);
		MatchEndUIActive(false);
		PauseActive(false, false);
		MatchPauseUIActive(false);
		GameSkillChaUIActive(false);
		
		switch(Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode())
		{
			// TimeAttack and Challenge share the score, wind and coin panels. Other GameMode
			// values fall through the switch and leave these panels as their *Load helpers set
			// them, which is active.
			case GameMode.TimeAttack:
				pnScoreObj.SetActive(true);
				pnWindPause.SetActive(true);
				pnCoinObj.SetActive(true);
			break;
			case GameMode.Challenge:
				pnScoreObj.SetActive(true);
				pnWindPause.SetActive(true);
				pnCoinObj.SetActive(true);
			break;
			case GameMode.Match:
				// Match mode hides the shared panels and shows its own panel, with its count-down
				// label hidden until MatchCountDownActive turns it on.
				matchUI.countDownObj.SetActive(false);
				
				pnScoreObj.SetActive(false);
				pnWindPause.SetActive(false);
				pnCoinObj.SetActive(false);
				
				MatchUIActive(true);
			break;
		}
	}
	
	void Update()
	{
	}
	
	public void MatchCountDownActive(bool bActive)
	{
		if (matchUI.countDownObj)
		{
			matchUI.countDownObj.SetActive(bActive);
		}
	}
	
	/// <summary>
	/// Writes the whole number of remaining seconds into the match count-down label, for example 3
	/// shows "3". It does nothing if the label is missing.
	/// </summary>
	public void MatchCountDown(int remainTime)
	{
		if (matchUI.countDownObj)
		{	
			UILabel lb = matchUI.countDownObj.GetComponent<UILabel>();
			if (lb)
			{
				lb.text = remainTime.ToString();
				lb.ProcessText();	
			}
		}
	}
	
	/// <summary>
	/// Handler for GamePlayManager.coinUpdateEvent. It writes the coin total it receives, not a
	/// difference, so passing 250 shows "250".
	/// </summary>
	private void CoinDraw(int iCoin)
	{		
		if (null == lbCoinText)
		{
			Debug.Log("coinTextObj null");		
			return;
		}
			
		UILabel lb = lbCoinText.GetComponent<UILabel>();
		if (null != lb)
		{
			lb.text = iCoin.ToString();
			lb.ProcessText();
		}		
	}
	
	/// <summary>
	/// In Match mode the number goes to the match score label and is also sent through
	/// PhotonManager.ScoreSend, but only when that label exists. In every other mode it goes to the
	/// shared score label and nothing is sent.
	/// </summary>
	public void ScoreDraw(int iScorePoint)
	{
		if(Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.Match)
		{
			if(matchUI.lbScoreText)
			{	
				matchUI.lbScoreText.text = iScorePoint.ToString();
				matchUI.lbScoreText.ProcessText();
				
				Talmeria.Up.Singleton<PhotonManager>.Instance.ScoreSend(iScorePoint);
			}
		}
		else if(lbScoreText)
		{
			UILabel lb = lbScoreText.GetComponent<UILabel>();
			if (null != lb)
			{
				lb.text = iScorePoint.ToString();
				lb.ProcessText();
			}
		}
	}
	
	/// <summary>
	/// Resets the clock label to the configured play time from DataManager.timeAttackData, as that
	/// value's ToString.
	/// </summary>
	private void TimeDefaultDraw()
	{
		TimeAttackTimeText = Talmeria.Up.Singleton<DataManager>.Instance.timeAttackData.PlayTime.ToString();
	}
	
	/// <summary>
	/// Returns both the shared and the match wind indicators to all-Off and destroys any live wind
	/// effect. The matchUI wind objects must already be loaded, because they are used without null
	/// checks.
	/// </summary>
	public void WindDefault()
	{
		spWind1_On.SetActive(false);
		spWind2_On.SetActive(false);
		spWind3_On.SetActive(false);
		spWind1_Off.SetActive(true);
		spWind2_Off.SetActive(true);
		spWind3_Off.SetActive(true);
		
		matchUI.wind1_On.SetActive(false);
		matchUI.wind2_On.SetActive(false);
		matchUI.wind3_On.SetActive(false);
		matchUI.wind1_Off.SetActive(true);
		matchUI.wind2_Off.SetActive(true);
		matchUI.wind3_Off.SetActive(true);
		
		if (null != windFx1Obj)
		{
			Destroy(windFx1Obj);
			windFx1Obj = null;
		}
		
		if (null != windFx2Obj)
		{
			Destroy(windFx2Obj);
			windFx2Obj = null;
		}
		
		if (null != windFx3Obj)
		{
			Destroy(windFx3Obj);
			windFx3Obj = null;
		}
	}
	
	/// <summary>
	/// Fuller reset than WindDefault. It also sets every collection letter back to its Off child,
	/// zeroes both dunk gauge counters and hides the first seven gauge entries in challengeUI and
	/// matchUI. The loop assumes each dunkGages array holds at least seven elements, though null
	/// entries are skipped.
	/// </summary>
	public void DunkWindDefault()
	{
		H1Obj.transform.FindChild("On").gameObject.SetActive(false);
		H1Obj.transform.FindChild("Off").gameObject.SetActive(true);		
		IObj.transform.FindChild("On").gameObject.SetActive(false);
		IObj.transform.FindChild("Off").gameObject.SetActive(true);
		GObj.transform.FindChild("On").gameObject.SetActive(false);
		GObj.transform.FindChild("Off").gameObject.SetActive(true);
		H2Obj.transform.FindChild("On").gameObject.SetActive(false);
		H2Obj.transform.FindChild("Off").gameObject.SetActive(true);
		AObj.transform.FindChild("On").gameObject.SetActive(false);
		AObj.transform.FindChild("Off").gameObject.SetActive(true);
		RObj.transform.FindChild("On").gameObject.SetActive(false);
		RObj.transform.FindChild("Off").gameObject.SetActive(true);
		CObj.transform.FindChild("On").gameObject.SetActive(false);
		CObj.transform.FindChild("Off").gameObject.SetActive(true);
		
		
		
		spWind1_On.SetActive(false);
		spWind2_On.SetActive(false);
		spWind3_On.SetActive(false);
		spWind1_Off.SetActive(true);		
		spWind2_Off.SetActive(true);		
		spWind3_Off.SetActive(true);
		
		matchUI.wind1_On.SetActive(false);
		matchUI.wind2_On.SetActive(false);
		matchUI.wind3_On.SetActive(false);
		matchUI.wind1_Off.SetActive(true);
		matchUI.wind2_Off.SetActive(true);
		matchUI.wind3_Off.SetActive(true);
		
		matchUI.dunkGage = 0;
		challengeUI.dunkGage = 0;
			
		for(int i=0; i<7; i++)
		{
			if(challengeUI.dunkGages[i])
				challengeUI.dunkGages[i].SetActive(false);
			
			if(matchUI.dunkGages[i])
				matchUI.dunkGages[i].SetActive(false);
		}
		
		if (null != windFx1Obj)
		{
			Destroy(windFx1Obj);
			windFx1Obj = null;
		}
		
		if (null != windFx2Obj)
		{
			Destroy(windFx2Obj);
			windFx2Obj = null;
		}
		
		if (null != windFx3Obj)
		{
			Destroy(windFx3Obj);
			windFx3Obj = null;
		}
	}
	
	/// <summary>
	/// Time-attack reset: it clears only the shared wind indicator and effects, switches off the
	/// three clean-shot On signals and redraws the starting clock value. The match wind objects are
	/// left untouched.
	/// </summary>
	public void TimeAttackUIDefault()
	{
		spWind1_On.SetActive(false);
		spWind2_On.SetActive(false);
		spWind3_On.SetActive(false);
		spWind1_Off.SetActive(true);		
		spWind2_Off.SetActive(true);		
		spWind3_Off.SetActive(true);
		
		
		if (null != windFx1Obj)
		{
			Destroy(windFx1Obj);
			windFx1Obj = null;
		}
		
		if (null != windFx2Obj)
		{
			Destroy(windFx2Obj);
			windFx2Obj = null;
		}
		
		if (null != windFx3Obj)
		{
			Destroy(windFx3Obj);
			windFx3Obj = null;
		}
		
		cleanShoot1_On.SetActive(false);
		cleanShoot2_On.SetActive(false);
		cleanShoot3_On.SetActive(false);
		
		TimeDefaultDraw();
	}
	
	/// <summary>
	/// Handler for DataManager.cleanShootCountEvent. All six signals are hidden first, then iCount
	/// signals are lit from the left and the rest show Off. For example, 2 gives On, On, Off; zero
	/// or negative gives all Off; anything from 3 up gives all On.
	/// </summary>
	private void CleanShootCountDraw(int iCount)
	{
		cleanShoot1_On.SetActive(false);
		cleanShoot1_Off.SetActive(false);		
		cleanShoot2_On.SetActive(false);
		cleanShoot2_Off.SetActive(false);		
		cleanShoot3_On.SetActive(false);
		cleanShoot3_Off.SetActive(false);
			
		if (0 >= iCount)
		{
			cleanShoot1_Off.SetActive(true);
			cleanShoot2_Off.SetActive(true);
			cleanShoot3_Off.SetActive(true);
		}
		else if (iCount == 1)
		{
			cleanShoot1_On.SetActive(true);
			cleanShoot2_Off.SetActive(true);
			cleanShoot3_Off.SetActive(true);
		}
		else if (iCount == 2)
		{
			cleanShoot1_On.SetActive(true);
			cleanShoot2_On.SetActive(true);
			cleanShoot3_Off.SetActive(true);
		}
		else if (3 <= iCount)
		{
			cleanShoot1_On.SetActive(true);
			cleanShoot2_On.SetActive(true);
			cleanShoot3_On.SetActive(true);
		}
	}
	
	/// <summary>
	/// Handler for WindManager.setWindEvent. It picks the match or shared indicator set by mode,
	/// hides all six sprites, destroys old effects, then redraws from the current wind. A null wind
	/// leaves every indicator hidden.
	/// </summary>
	private void WindDraw()
	{
		GameObject wind1_On;
		GameObject wind2_On;
		GameObject wind3_On;
		GameObject wind1_Off;
		GameObject wind2_Off;
		GameObject wind3_Off;
		
		if(Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.Match)
		{
			wind1_On = matchUI.wind1_On;
			wind1_Off = matchUI.wind1_Off;
			wind2_On = matchUI.wind2_On;
			wind2_Off = matchUI.wind2_Off;
			wind3_On = matchUI.wind3_On;
			wind3_Off = matchUI.wind3_Off;
		}
		else
		{
			wind1_On = spWind1_On;
			wind1_Off = spWind1_Off;
			wind2_On = spWind2_On;
			wind2_Off = spWind2_Off;
			wind3_On = spWind3_On;
			wind3_Off = spWind3_Off;
		}
		
		wind1_On.SetActive(false);
		wind1_Off.SetActive(false);
		wind2_On.SetActive(false);
		wind2_Off.SetActive(false);
		wind3_On.SetActive(false);
		wind3_Off.SetActive(false);

		if (null != windFx1Obj)
		{
			Destroy(windFx1Obj);
			windFx1Obj = null;
		}
		
		if (null != windFx2Obj)
		{
			Destroy(windFx2Obj);
			windFx2Obj = null;
		}
		
		if (null != windFx3Obj)
		{
			Destroy(windFx3Obj);
			windFx3Obj = null;
		}
		
		Wind windInfo = Talmeria.Up.Singleton<WindManager>.Instance.GetWindInfo();
		if (null == windInfo)
		{
			Debug.Log("null == wind");
			return;
		}
		
		// step 0 shows three Off sprites and returns before any rotation. Steps 1 to 3 light that
		// many On sprites and spawn only that level's effect. Any other step lights nothing and
		// spawns no effect, but the rotation code below still runs.
		switch (windInfo.step)
		{
		case 0:
			wind1_Off.SetActive(true);		
			wind2_Off.SetActive(true);		
			wind3_Off.SetActive(true);	
			return;				
		case 1:
			wind1_On.SetActive(true);
			wind2_Off.SetActive(true);		
			wind3_Off.SetActive(true);
			windFx1Obj = Instantiate(windFx1ObjOrigin) as GameObject;
			break;
		case 2:
			wind1_On.SetActive(true);
			wind2_On.SetActive(true);
			wind3_Off.SetActive(true);	
			windFx2Obj = Instantiate(windFx2ObjOrigin) as GameObject;
			break;
		case 3:
			wind1_On.SetActive(true);
			wind2_On.SetActive(true);		
			wind3_On.SetActive(true);
			windFx3Obj = Instantiate(windFx3ObjOrigin) as GameObject;
			break;					
		}
		
		// Camera index 0 and the other camera positions mirror each other: the bFront case that
		// gets the 180-degree indicator yaw at index 0 gets windAngles at any other index, and the
		// +90/-90 offsets swap the same way. For example, with camera 0, bFront false and a
		// character yaw of 30, the effect yaw is 120; with bFront true it is -60.
		if (0 == Talmeria.Up.Singleton<ChaManager>.Instance.cameraPosIndex)
		{
			if ( false == windInfo.bFront )
			{	
				wind1_On.transform.eulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
				wind1_Off.transform.eulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
				wind2_On.transform.eulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
				wind2_Off.transform.eulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
				wind3_On.transform.eulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
				wind3_Off.transform.eulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
				
				// The effect faces sideways from the character: 90 degrees are added to the
				// character's world yaw so the effect turns with the character.
				float theAngle = 90.0f + Talmeria.Up.Singleton<ChaManager>.Instance.chaObj.transform.eulerAngles.y;
				if (null != windFx1Obj)
					windFx1Obj.transform.eulerAngles = new Vector3(0, theAngle, 0);
				if (null != windFx2Obj)
					windFx2Obj.transform.eulerAngles = new Vector3(0, theAngle, 0);
				if (null != windFx3Obj)
					windFx3Obj.transform.eulerAngles = new Vector3(0, theAngle, 0);			
			}
			else
			{
				wind1_On.transform.eulerAngles = windAngles;
				wind1_Off.transform.eulerAngles = windAngles;
				wind2_On.transform.eulerAngles = windAngles;
				wind2_Off.transform.eulerAngles = windAngles;
				wind3_On.transform.eulerAngles = windAngles;
				wind3_Off.transform.eulerAngles = windAngles;	
				
				float theAngle = -90.0f + Talmeria.Up.Singleton<ChaManager>.Instance.chaObj.transform.eulerAngles.y;
				if (null != windFx1Obj)
					windFx1Obj.transform.eulerAngles = new Vector3(0, theAngle, 0);
				if (null != windFx2Obj)
					windFx2Obj.transform.eulerAngles = new Vector3(0, theAngle, 0);
				if (null != windFx3Obj)
					windFx3Obj.transform.eulerAngles = new Vector3(0, theAngle, 0);			
			}
		}
		else
		{
			if (true == windInfo.bFront)
			{
				wind1_On.transform.eulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
				wind1_Off.transform.eulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
				wind2_On.transform.eulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
				wind2_Off.transform.eulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
				wind3_On.transform.eulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
				wind3_Off.transform.eulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
				float theAngle = -90.0f + Talmeria.Up.Singleton<ChaManager>.Instance.chaObj.transform.eulerAngles.y;
				if (null != windFx1Obj)
					windFx1Obj.transform.eulerAngles = new Vector3(0, theAngle, 0);
				if (null != windFx2Obj)
					windFx2Obj.transform.eulerAngles = new Vector3(0, theAngle, 0);
				if (null != windFx3Obj)
					windFx3Obj.transform.eulerAngles = new Vector3(0, theAngle, 0);
			}
			else
			{
				wind1_On.transform.eulerAngles = windAngles;
				wind1_Off.transform.eulerAngles = windAngles;
				wind2_On.transform.eulerAngles = windAngles;
				wind2_Off.transform.eulerAngles = windAngles;
				wind3_On.transform.eulerAngles = windAngles;
				wind3_Off.transform.eulerAngles = windAngles;
				float theAngle = 90.0f + Talmeria.Up.Singleton<ChaManager>.Instance.chaObj.transform.eulerAngles.y;
				if (null != windFx1Obj)
					windFx1Obj.transform.eulerAngles = new Vector3(0, theAngle, 0);
				if (null != windFx2Obj)
					windFx2Obj.transform.eulerAngles = new Vector3(0, theAngle, 0);
				if (null != windFx3Obj)
					windFx3Obj.transform.eulerAngles = new Vector3(0, theAngle, 0);		
			}
		}
		
	}
	
	/// <summary>
	/// Shows or hides the match pause panel. matchUI.pnPauseObj must be loaded, because there is no
	/// null check.
	/// </summary>
	public void MatchPauseUIActive(bool bActive)
	{
		matchUI.pnPauseObj.SetActive(bActive);
	}
	
	public void MatchUIActive(bool bActive)
	{
		matchUI.pnObj.SetActive(bActive);
	}
	
	public void GameSkillChaUIActive(bool bActive)
	{
		if(gameSkillChaUI != null && gameSkillChaUI.pnObj != null)
			gameSkillChaUI.pnObj.SetActive(bActive);
	}
	
	/// <summary>
	/// Fills the match end screen. It gives up if the score or nickname label is missing; the other
	/// four labels are used unchecked. A win score of -1 from HttpManager is shown as "-" instead
	/// of the number.
	/// </summary>
	public void SetMatchEndInfo()
	{
		if (null == matchUI.lbEndScoreText)
			return;
		
		if (null == matchUI.lbEndNicknameText)
			return;
		
		matchUI.lbEndScoreText.text = Talmeria.Up.Singleton<DataManager>.Instance.GetGoalPoint().ToString();
		matchUI.lbEndNicknameText.text = Talmeria.Up.Singleton<HttpManager>.Instance.GetNickname();
		matchUI.lbEndCoinText.text = Talmeria.Up.Singleton<DataManager>.Instance.matchData.addCoin.ToString();
		if(Talmeria.Up.Singleton<HttpManager>.Instance.GetScore() == -1)
			matchUI.lbEndWinScoreText.text = "-";
		else
			matchUI.lbEndWinScoreText.text = Talmeria.Up.Singleton<HttpManager>.Instance.GetScore().ToString();
		matchUI.lbEndTargetScoreText.text = Talmeria.Up.Singleton<DataManager>.Instance.matchData.targetInfo.Score.ToString();
		matchUI.lbEndTargetNicknameText.text = Talmeria.Up.Singleton<DataManager>.Instance.matchData.targetInfo.Nickname;
	}
	
	/// <summary>
	/// matchResult takes 0 for a win, 1 for a defeat and any other value for a draw. Only a win or a
	/// defeat records an achievement. Hiding the panel returns before any of this.
	/// </summary>
	public void MatchEndUIActive(bool bActive, int matchResult = 0)
	{
		// The panel toggle is null-checked and happens before the early return, so hiding works
		// even when the sub-panels are missing.
		if (matchUI.pnEndObj)
		{
			matchUI.pnEndObj.SetActive(bActive);
		}
		
		if(!bActive)
			return;
		
		if(matchResult == 0)
		{
			Talmeria.Up.Singleton<AchievementManager>.Instance.SetAchievement("ACHIEVEMENT_ID_MATCH_RESULT_A");
			
			if (matchUI.pnWinObj) 
			{
				matchUI.pnWinObj.SetActive(true);
			}
			
			if (matchUI.pnDefeatObj) 
			{
				matchUI.pnDefeatObj.SetActive(false);
			}
			
			if (matchUI.pnDrawObj) 
			{
				matchUI.pnDrawObj.SetActive(false);
			}
		}
		else if(matchResult == 1)
		{
			Talmeria.Up.Singleton<AchievementManager>.Instance.SetAchievement("ACHIEVEMENT_ID_MATCH_RESULT_B");
			
			if (matchUI.pnWinObj) 
			{
				matchUI.pnWinObj.SetActive(false);
			}
			
			if (matchUI.pnDefeatObj) 
			{
				matchUI.pnDefeatObj.SetActive(true);
			}
			
			if (matchUI.pnDrawObj) 
			{
				matchUI.pnDrawObj.SetActive(false);
			}
		}
		else
		{
			if (matchUI.pnWinObj) 
			{
				matchUI.pnWinObj.SetActive(false);
			}
			
			if (matchUI.pnDefeatObj) 
			{
				matchUI.pnDefeatObj.SetActive(false);
			}
			
			if (matchUI.pnDrawObj) 
			{
				matchUI.pnDrawObj.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// When showing, it refreshes the coin label from FileGameData and chooses the gift bar from
	/// the remaining gift time. Below zero seconds (for example -5) shows spEndNextGiftBar and
	/// hides the countdown bar; zero or more shows the countdown bar instead. The result sound
	/// plays only when showing.
	/// </summary>
	public void ChallengeEndUIActive(bool bActive)
	{
		if (null != challengeUI.pnEndObj)
		{
			challengeUI.pnEndObj.SetActive(bActive);
		}
		
		if (bActive)
		{
			if (null != challengeUI.pnEndObj)
			{
				// Looks up the coin label path on each call. It needs "CoinSprite/CoinLabel" under
				// the end panel.
				UILabel lb = challengeUI.pnEndObj.transform.FindChild("CoinSprite").FindChild("CoinLabel").GetComponent<UILabel>();
				lb.text = Talmeria.Up.Singleton<FileGameData>.Instance.coin.ToString();
				lb.ProcessText();
			}
			
			TimeSpan leftTime = Talmeria.Up.Singleton<FileGameData>.Instance.GetNextGiftRemainTime();
			if (0 > leftTime.TotalSeconds)
			{
				if(null != challengeUI.spEndNextGiftTimeBar)
					challengeUI.spEndNextGiftTimeBar.SetActive(false);
				
				if(null != challengeUI.spEndNextGiftBar)
					challengeUI.spEndNextGiftBar.SetActive(true);
			}
			else
			{
				if (null != challengeUI.spEndNextGiftTimeBar)
					challengeUI.spEndNextGiftTimeBar.SetActive(true);
				
				if (null != challengeUI.spEndNextGiftBar)			
					challengeUI.spEndNextGiftBar.SetActive(false);
			}
			
			Talmeria.Up.Singleton<Talmeria.Up.Sound>.Instance.PlayOnce(Talmeria.Up.Singleton<GamePlayManager>.Instance.audioResult,1.0f);
		}
	}
	
	/// <summary>
	/// Showing requires the end panel and its bars, which TimeAttackEndLoad creates only in
	/// TimeAttack mode. The labels and bars are set before the panel is activated, and the gift-bar
	/// choice follows the same rule as ChallengeEndUIActive. Hiding touches only the panel, so it
	/// works in any mode.
	/// </summary>
	public void TimeAttackEndUIActive(bool bActive)
	{
		if (bActive)
		{
			UILabel lb = pnTimeAttackEndObj.transform.FindChild("CoinSprite").FindChild("CoinLabel").GetComponent<UILabel>();
			
			lb.text = Talmeria.Up.Singleton<FileGameData>.Instance.coin.ToString();
			lb.ProcessText();
			
			
			TimeSpan leftTime = Talmeria.Up.Singleton<FileGameData>.Instance.GetNextGiftRemainTime();
			if (0 > leftTime.TotalSeconds)
			{
				spTimeAttackEndNextGiftTimeBar.SetActive(false);
				spTimeAttackEndNextGiftBar.SetActive(true);
			}
			else
			{
				spTimeAttackEndNextGiftTimeBar.SetActive(true);
				spTimeAttackEndNextGiftBar.SetActive(false);
			}
			
			Talmeria.Up.Singleton<Talmeria.Up.Sound>.Instance.PlayOnce(Talmeria.Up.Singleton<GamePlayManager>.Instance.audioResult,1.0f);		
		}
		
		if (pnTimeAttackEndObj)
		{
			pnTimeAttackEndObj.SetActive(bActive);
		}
	}
	
	/// <summary>
	/// Showing resets the prize flow to its first step: the random-select panel is on, both box
	/// panels and both result panels are off, and both sound guards are set again. Hiding only
	/// deactivates the root.
	/// </summary>
	public void PrizeUIActive(bool bActive)
	{	
		if (true == bActive)
		{
			pnPrizeObj.transform.FindChild("RandomSelectPanel").gameObject.SetActive(true);
			pnBallRandomBoxObj.SetActive(false);
			pnChaRandomBoxObj.SetActive(false);
			pnBallResultObj.SetActive(false);
			pnChaResultObj.SetActive(false);
			
			CanFreeGiftOpenSound = true;
		    CanFreeGiftCoinSound = true;
		}
		
		pnPrizeObj.SetActive(bActive);
	}
	
	/// <summary>
	/// Showing returns the gold box to its closed state. The cover and white flash are visible, all
	/// four tweens are rewound to their start and disabled so none runs until FreeGiftBoxOpen, and
	/// the play button and coin result are hidden.
	/// </summary>
	public void FreeGiftUIActive(bool bActive)
	{
		//GoldBox
		if (bActive)
		{
			spGoldBoxWhiteEffect.SetActive(true);
			spGoldBoxCover.SetActive(true);
			
			CanFreeGiftOpenSound = true;
			CanFreeGiftCoinSound = true;
			
			//Scale
			TweenScale scaleTween = spGoldBox.GetComponent<TweenScale>();
			scaleTween.ResetToBeginning();
			scaleTween.enabled = false;
			
			//Position
			TweenPosition positionTween = spGoldBoxCover.GetComponent<TweenPosition>();
			positionTween.ResetToBeginning();
			positionTween.enabled = false;
			
			
			//WhiteEffect Alpha & Scale			
			TweenAlpha effectAlpha = spGoldBoxEffect.GetComponent<TweenAlpha>();			
			effectAlpha.ResetToBeginning();
			effectAlpha.enabled = false;
			
			TweenAlpha whiteAlpha = spGoldBoxWhiteEffect.GetComponent<TweenAlpha>();			
			whiteAlpha.ResetToBeginning();
			whiteAlpha.enabled = false;
			
			btGoldBoxPlay.SetActive(false);
			spGoldBoxCoin.SetActive(false);
		}
		
		pnFreeGiftObj.SetActive(bActive);
	}
	
	/// <summary>
	/// Plays all four gold-box tweens forward from wherever they stand. Calling it again within one
	/// showing replays the tweens, but the sound guard keeps the open sound to the first call.
	/// </summary>
	public void FreeGiftBoxOpen()
	{
		//Scale
		TweenScale scaleTween = spGoldBox.GetComponent<TweenScale>();
		scaleTween.enabled = true;
		scaleTween.PlayForward();
		
		//Position
		TweenPosition positionTween = spGoldBoxCover.GetComponent<TweenPosition>();
		positionTween.enabled = true;
		positionTween.PlayForward();
		
		//Cover Alpha
		TweenAlpha effectAlpha = spGoldBoxEffect.GetComponent<TweenAlpha>();		
		effectAlpha.enabled = true;		
		effectAlpha.PlayForward();
		
		TweenAlpha whiteAlpha = spGoldBoxWhiteEffect.GetComponent<TweenAlpha>();
		whiteAlpha.enabled = true;		
		whiteAlpha.PlayForward();
		
		if (CanFreeGiftOpenSound)
		{
			Talmeria.Up.Singleton<Talmeria.Up.Sound>.Instance.PlayOnce(Talmeria.Up.Singleton<GamePlayManager>.Instance.audioFreeGift, 1.0f);
		}
		
		CanFreeGiftOpenSound = false;
	}
	
	/// <summary>
	/// Passing false reveals the result: the cover and white flash are hidden, the play button is
	/// shown and the coin label takes its value from GiftCoinTableData.GetCoin. Passing true only
	/// shows the cover and flash again.
	/// </summary>
	public void FreeGiftBoxCoverActive(bool bActive)
	{
		spGoldBoxWhiteEffect.SetActive(bActive);
		spGoldBoxCover.SetActive(bActive);
		
		if (!bActive)
		{
			btGoldBoxPlay.SetActive(true);
			
			Talmeria.Up.Singleton<GiftCoinTableData>.Instance.GetCoin();
			UILabel lb = spGoldBoxCoin.transform.FindChild("Label").GetComponent<UILabel>();	
			if (lb)
			{
				lb.text = Talmeria.Up.Singleton<GiftCoinTableData>.Instance.GetCoin().ToString();
				lb.ProcessText();				
			}
			
			spGoldBoxCoin.SetActive(true);
		}
	}
	
	/// <summary>
	/// Starts the one-second pop-up for the shot result. BallFinishType values other than Miss,
	/// Normal and Clean show nothing.
	/// </summary>
	public void GoalSpriteDraw(BallFinishType type)
	{
		switch (type)
		{
		case BallFinishType.Miss:
			StartCoroutine(MissSpriteDraw());
			break;
		case BallFinishType.Normal:
			StartCoroutine(NormalSpriteDraw());
			break;
		case BallFinishType.Clean:
			StartCoroutine(CleanSpriteDraw());
			break;				
		}
	}
	
	public void LastShotDraw()
	{
		StartCoroutine(LastShotSpriteDraw());
	}
	
	/// <summary>
	/// The game mode is read again after the wait, so the sprite that gets hidden follows the mode
	/// at that moment. The show side is not null-checked.
	/// </summary>
	IEnumerator NormalSpriteDraw()
	{	
		if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.Match)
		{
			matchUI.plus1.SetActive(true);
		}
		else
		{
			spPlus1.SetActive(true);			
		}
		
		yield return new WaitForSeconds(1.0f);
		
		
		if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.Match)
		{
			if (null != matchUI.plus1)
			{
				matchUI.plus1.SetActive(false);
			}
		}	
		else if (null != spPlus1)
		{
			spPlus1.SetActive(false);
		}
	}
	
	/// <summary>
	/// Match shows the match miss sprite, TimeAttack shows both its miss sprite and the -1 sprite,
	/// and Challenge shows its own miss sprite. In Challenge the coroutine also calls
	/// ChallengeGameEnd after the one-second display, so a single miss ends a challenge run.
	/// </summary>
	IEnumerator MissSpriteDraw()
	{		
		if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.Match)
		{
			matchUI.miss.SetActive(true);
		}
		else if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.TimeAttack)
		{
			spTimeAttackMiss.SetActive(true);
			spMinus1.SetActive(true);
		}
		else if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.Challenge)
		{
			challengeUI.spMiss.SetActive(true);
		}
		
		yield return new WaitForSeconds(1.0f);	
		
		if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.Match)
		{
			if (matchUI.miss) 
			{
				matchUI.miss.SetActive(false);
			}
		}
		else if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.TimeAttack)
		{			
			if (spTimeAttackMiss) 
			{
				spTimeAttackMiss.SetActive(false);
			}
	
			if (spMinus1) 
			{
				spMinus1.SetActive(false);
			}
		}
		else if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.Challenge)
		{
			if (challengeUI.spMiss) 
			{
				challengeUI.spMiss.SetActive(false);
			}
			
			Talmeria.Up.Singleton<GamePlayManager>.Instance.ChallengeGameEnd();
		}
	}
	
	/// <summary>
	/// The sprite shown depends on mode and, in TimeAttack, on fever: fever shows the clean-shot-5
	/// and +5 sprites, otherwise the 3 versions. Challenge reuses the shared +1 sprite with its
	/// clean-shot sprite.
	/// </summary>
	IEnumerator CleanSpriteDraw()
	{
		if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.Match)
		{
			if (matchUI.cleanShot3) 
			{
				matchUI.cleanShot3.SetActive(true);
			}	
			
			if (matchUI.plus3) 
			{
				matchUI.plus3.SetActive(true);
			}
		}
		else if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.TimeAttack)
		{
			if (Talmeria.Up.Singleton<DataManager>.Instance.IsFeverMode())
			{
				if(spTimeAttackCleanShot5)
				{
					spTimeAttackCleanShot5.SetActive(true);
				}
				
				if(spPlus5)
				{
					spPlus5.SetActive(true);
				}
			}
			else
			{
				if(spTimeAttackCleanShot3)
				{
					spTimeAttackCleanShot3.SetActive(true);
				}
				
				if(spPlus3)
				{
					spPlus3.SetActive(true);
				}
			}
		}
		else if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.Challenge)
		{
			if (spPlus1)
			{
				spPlus1.SetActive(true);
			}
						
			if (challengeUI.spCleanShot)
			{
				challengeUI.spCleanShot.SetActive(true);
			}
		}
		
		yield return new WaitForSeconds(1.0f);
		
		if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.Match)
		{
			if (matchUI.cleanShot3) 
			{
				matchUI.cleanShot3.SetActive(false);
			}	
			
			if (matchUI.plus3) 
			{
				matchUI.plus3.SetActive(false);
			}
		}
		else if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.TimeAttack)
		{
			// Both the 3 and 5 variants are hidden whichever one was shown, so a change of fever
			// state during the wait cannot leave a sprite on screen.
			if (spTimeAttackCleanShot5) 
			{
				spTimeAttackCleanShot5.SetActive(false);
			}
			if (spTimeAttackCleanShot3) 
			{
				spTimeAttackCleanShot3.SetActive(false);
			}
			if (spPlus5) 
			{
				spPlus5.SetActive(false);
			}
			if (spPlus3) 
			{
				spPlus3.SetActive(false);
			}
		}
		else if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.Challenge)
		{
			if (spPlus1)
			{
				spPlus1.SetActive(false);
			}
			
			if (challengeUI.spCleanShot)
			{
				challengeUI.spCleanShot.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// The last-shot sprite exists only in TimeAttack mode, where TimeAttackLoad creates it.
	/// </summary>
	IEnumerator LastShotSpriteDraw()
	{
		spTimeAttackLastShot.SetActive(true);
		yield return new WaitForSeconds(1.0f);
		spTimeAttackLastShot.SetActive(false);
	}
	
	/// <summary>
	/// Writes the final score on the time-attack end panel. The label object must exist, which
	/// holds only in TimeAttack mode.
	/// </summary>
	public void SetTimeAttackScore(int score)
	{
		UILabel lb = lbTimeAttackEndScoreText.GetComponent<UILabel>();
		if (lb != null)
		{
			lb.text = score.ToString();
			lb.ProcessText();	
		}		
	}
	
	public void SetTimeAttackBestScore(int score)
	{
		UILabel lb = lbTimeAttackEndBestScoreText.GetComponent<UILabel>();
		if (lb != null)
		{
			lb.text = score.ToString();
			lb.ProcessText();	
		}
	}	
	
	/// <summary>
	/// Rewrites the best-score label as "Best " followed by the stored best for the current mode,
	/// for example "Best 42". In Match or any other mode the label is left unchanged.
	/// </summary>
	public void BestScoreUpdate()
	{
		if (null != lbBestScoreText)
		{
			UILabel lb = lbBestScoreText.GetComponent<UILabel>();
			if (null != lb)
			{
				if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.Challenge)
				{
					lb.text = "Best " + Talmeria.Up.Singleton<FileGameData>.Instance.challengeBestScore;
					lb.ProcessText();
				}
				else if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.TimeAttack)
				{
					lb.text = "Best " + Talmeria.Up.Singleton<FileGameData>.Instance.timeAttackBestScore;
					lb.ProcessText();
				}

			}
		}
	}
	
	public void BestScoreActive(bool bActive)
	{
		if (null != lbBestScoreText)
		{
			lbBestScoreText.SetActive(bActive);
		}
	}
	
	//=================================================================================
	// Load - Method.
	//=================================================================================	
	private void PauseLoad()
	{
		pnPauseObj = pnRootObj.transform.FindChild("PausePanel").gameObject;
		
		if (null != pnPauseObj)
		{
			PauseObj = pnPauseObj.transform.FindChild("Pause").gameObject;
			lbPauseCountDownObj = pnPauseObj.transform.FindChild("CountDown").gameObject;
			PauseObj.SetActive(true);
			lbPauseCountDownObj.SetActive(false);
		}
	}
	
	/// <summary>
	/// Caches the seven collection letter objects by child name and disables their position tweens
	/// so none moves until other code enables it.
	/// </summary>
	private void CollectionLoad()
	{
		pnCollectionObj = pnRootObj.transform.FindChild("CollectionPanel").gameObject;
		pnCollectionObj.SetActive(true);
		
		if (null != pnCollectionObj)
		{
			H1Obj = pnCollectionObj.transform.FindChild("H1").gameObject;
			IObj = pnCollectionObj.transform.FindChild("I").gameObject;
			GObj = pnCollectionObj.transform.FindChild("G").gameObject;
			H2Obj = pnCollectionObj.transform.FindChild("H2").gameObject;
			AObj = pnCollectionObj.transform.FindChild("A").gameObject;
			RObj = pnCollectionObj.transform.FindChild("R").gameObject;
			CObj = pnCollectionObj.transform.FindChild("C").gameObject;
			
			TweenPosition H1Position = H1Obj.GetComponent<TweenPosition>();
			TweenPosition IPosition = IObj.GetComponent<TweenPosition>();
			TweenPosition GPosition = GObj.GetComponent<TweenPosition>();
			TweenPosition H2Position = H2Obj.GetComponent<TweenPosition>();
			TweenPosition APosition = AObj.GetComponent<TweenPosition>();
			TweenPosition RPosition = RObj.GetComponent<TweenPosition>();
			TweenPosition CPosition = CObj.GetComponent<TweenPosition>();
			
			H1Position.enabled = false;
			IPosition.enabled = false;
			GPosition.enabled = false;
			H2Position.enabled = false;
			APosition.enabled = false;
			RPosition.enabled = false;
			CPosition.enabled = false;
		}
		
	}
		
	/// <summary>
	/// Caches the coin label and shows the saved coin total from FileGameData, so the HUD is
	/// correct before the first coinUpdateEvent.
	/// </summary>
	private void CoinLoad()
	{
		pnCoinObj = pnRootObj.transform.FindChild("CoinPanel").gameObject;
		if (null != pnCoinObj)
		{
			pnCoinObj.SetActive(true);
			
			GameObject coinSprite = pnCoinObj.transform.FindChild("CoinSprite").gameObject;
			if (null != coinSprite)
			{
				lbCoinText = coinSprite.transform.FindChild("CoinLabel").gameObject;
				
				if (null != lbCoinText)
				{
					UILabel lb = lbCoinText.GetComponent<UILabel>();
					if (null != lb)
					{
						lb.text = Talmeria.Up.Singleton<FileGameData>.Instance.coin.ToString();
						lb.ProcessText();	
					}					
				}
			}
		}
	}
	
	/// <summary>
	/// Caches the score widgets, hides every plus/minus pop-up, starts the score at "0" and fills
	/// the best-score label. The best-score label uses the same mode rule as BestScoreUpdate.
	/// </summary>
	private void ScoreLoad()
	{
		pnScoreObj = pnRootObj.transform.FindChild("ScoreSpritePanel").gameObject;
		
		if (null != pnScoreObj)
		{			
			pnScoreObj.SetActive(true);
			
			spPlus1 = pnScoreObj.transform.FindChild("Plus1Sprite").gameObject;
			spPlus3 = pnScoreObj.transform.FindChild("Plus3Sprite").gameObject;
			spPlus5 = pnScoreObj.transform.FindChild("Plus5Sprite").gameObject;
			spMinus1 = pnScoreObj.transform.FindChild("Minus1Sprite").gameObject;

			spPlus1.SetActive(false);
			spPlus3.SetActive(false);
			spPlus5.SetActive(false);
			spMinus1.SetActive(false);
			
			lbScoreText = pnScoreObj.transform.FindChild("ScoreLabel").gameObject;			
			if (null != lbScoreText)
			{
				UILabel lb = lbScoreText.GetComponent<UILabel>();
				if (null != lb)
				{
					lb.text = "0";
					lb.ProcessText();	
				}
				
			}
			
			lbBestScoreText = pnScoreObj.transform.FindChild("BestScore").gameObject;
			if (null != lbBestScoreText)
			{
				UILabel lb = lbBestScoreText.GetComponent<UILabel>();
				if (null != lb)
				{
					if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.Challenge)
					{
						lb.text = "Best " + Talmeria.Up.Singleton<FileGameData>.Instance.challengeBestScore;
						lb.ProcessText();
					}
					else if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() == GameMode.TimeAttack)
					{
						lb.text = "Best " + Talmeria.Up.Singleton<FileGameData>.Instance.timeAttackBestScore;
						lb.ProcessText();
					}					
				}
			}
		}
	}
	
	/// <summary>
	/// windAngles is captured from Wind1_On before the On sprites are hidden, so it keeps the
	/// orientation set up for the indicator. The three effect prefabs load even if the wind panel
	/// lookup fails.
	/// </summary>
	private void WindLoad()
	{
		pnWindPause = pnRootObj.transform.FindChild("WindPausePanel").gameObject;

		if (null != pnWindPause)
		{
			pnWindPause.SetActive(true);
			
			GameObject windBack = pnWindPause.transform.FindChild("WindBackSprite").gameObject;
			if (null != windBack)
			{
				spWind1_On = windBack.transform.FindChild("Wind1_On").gameObject;
				spWind1_Off = windBack.transform.FindChild("Wind1_Off").gameObject;
				spWind2_On = windBack.transform.FindChild("Wind2_On").gameObject;
				spWind2_Off = windBack.transform.FindChild("Wind2_Off").gameObject;
				spWind3_On = windBack.transform.FindChild("Wind3_On").gameObject;
				spWind3_Off = windBack.transform.FindChild("Wind3_Off").gameObject;
				windAngles = spWind1_On.transform.eulerAngles;
				spWind1_On.SetActive(false);
				spWind2_On.SetActive(false);
				spWind3_On.SetActive(false);
			}
		}
		
		windFx1ObjOrigin = Resources.Load("WindFx/WindFx_Lv1") as GameObject;
		windFx2ObjOrigin = Resources.Load("WindFx/WindFx_Lv2") as GameObject;
		windFx3ObjOrigin = Resources.Load("WindFx/WindFx_Lv3") as GameObject;
	}
	
	
	/// <summary>
	/// Caches the prize panels, the result texture and name widgets, and the two box covers polled
	/// by IsPrizeBoxTween. The white sprite panel starts hidden.
	/// </summary>
	private void PrizeLoad()
	{
		pnPrizeObj = pnRootObj.transform.FindChild("RandomPrizePanel").gameObject;
		if (null != pnPrizeObj)
		{
			pnPrizeWhiteSpriteObj = pnPrizeObj.transform.FindChild("WhiteSpritePanel").gameObject;
			pnPrizeWhiteSpriteObj.SetActive(false);
			
			pnBallRandomBoxObj	= pnPrizeObj.transform.FindChild("BallRandomBoxPanel").gameObject;	
			pnChaRandomBoxObj	= pnPrizeObj.transform.FindChild("ChaRandomBoxPanel").gameObject;
			
			
			pnBallResultObj = pnPrizeObj.transform.FindChild("BallResultPanel").gameObject;	
			if (pnBallResultObj != null)
			{
				spPrizeBallNewObj = pnBallResultObj.transform.FindChild("Back").FindChild("new").gameObject;
				txPrizeBall = pnBallResultObj.transform.FindChild("Back").FindChild("Ball").GetComponent<UITexture>();
				lbPrizeBall = pnBallResultObj.transform.FindChild("Back").FindChild("name").GetComponent<UILabel>();
			} 
			
			pnChaResultObj = pnPrizeObj.transform.FindChild("ChaResultPanel").gameObject;	
			if (pnChaResultObj != null)
			{
				spPrizeCharacterNewObj = pnChaResultObj.transform.FindChild("Back").FindChild("new").gameObject;
				txPrizeCharacter = pnChaResultObj.transform.FindChild("Back").FindChild("Character").GetComponent<UITexture>();
				lbPrizeCharacter = pnChaResultObj.transform.FindChild("Back").FindChild("name").GetComponent<UILabel>();
			}
			
			prizeBallCoverObj = pnPrizeObj.transform.FindChild("BallRandomBoxPanel").FindChild("BallRandomBox_Big").FindChild("Cover").gameObject;
			prizeCharacterCoverObj = pnPrizeObj.transform.FindChild("ChaRandomBoxPanel").FindChild("ChaRandomBox_Big").FindChild("Cover").gameObject;			
		}
	}
	
	private void FreeGiftLoad()
	{
		pnFreeGiftObj = pnRootObj.transform.FindChild("FreeGiftPanel").gameObject;
		if (null != pnFreeGiftObj)
		{
			GameObject goldBox = pnFreeGiftObj.transform.FindChild("GoldBox").gameObject;
			spGoldBox = goldBox;
			spGoldBoxCoin = goldBox.transform.FindChild("CoinSprite").gameObject;
			
			spGoldBoxWhiteEffect = pnFreeGiftObj.transform.FindChild("WhiteSprite").gameObject;
			btGoldBoxPlay = pnFreeGiftObj.transform.FindChild("bt_Play").gameObject;
			
			spGoldBoxCover = goldBox.transform.FindChild("Cover").gameObject;
			spGoldBoxEffect = goldBox.transform.FindChild("Sprite").gameObject;
		}
	}
	
	/// <summary>
	/// Only TimeAttack mode builds this panel. It instantiates the prefab, parents it to the UI
	/// root and resets localScale to 1, because assigning transform.parent keeps the world scale
	/// and would otherwise leave a mismatched local scale.
	/// </summary>
	private void TimeAttackLoad()
	{	
		if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() != GameMode.TimeAttack)
		{
			return;
		}
	
		GameObject timeAttackPrefab = Resources.Load<GameObject>("UI/TimeAttackPanel");	
		pnTimeAttackObj = UnityEngine.Object.Instantiate(timeAttackPrefab) as UnityEngine.GameObject;	
		if (null != pnTimeAttackObj)
		{
			pnTimeAttackObj.transform.parent = pnRootObj.transform;
			pnTimeAttackObj.transform.localScale = new Vector3(1, 1, 1);
			
			//Time Sprite
			GameObject spTimeBack = pnTimeAttackObj.transform.FindChild("TimeSprite").gameObject;
			if (null != spTimeBack)
			{
				lbTimeAttackTimeText = spTimeBack.transform.FindChild("TimeLabel").gameObject;
				// The clock label gets its starting value as soon as it is found.
				TimeDefaultDraw();
			}			
			
			//Clean Count Sprite
			GameObject CleanShootCountBack = pnTimeAttackObj.transform.FindChild("CleanCountBack").gameObject;
			if (null != CleanShootCountBack)
			{
				cleanShoot1_On = CleanShootCountBack.transform.FindChild("Signal1_On").gameObject;
				cleanShoot1_Off = CleanShootCountBack.transform.FindChild("Signal1_Off").gameObject;
				cleanShoot2_On = CleanShootCountBack.transform.FindChild("Signal2_On").gameObject;
				cleanShoot2_Off = CleanShootCountBack.transform.FindChild("Signal2_Off").gameObject;
				cleanShoot3_On = CleanShootCountBack.transform.FindChild("Signal3_On").gameObject;
				cleanShoot3_Off = CleanShootCountBack.transform.FindChild("Signal3_Off").gameObject;	
				
				cleanShoot1_On.SetActive(false);
				cleanShoot2_On.SetActive(false);
				cleanShoot3_On.SetActive(false);
			}
			
			spTimeAttackLastShot = pnTimeAttackObj.transform.FindChild("LastShot").gameObject;		
			spTimeAttackCleanShot3 = pnTimeAttackObj.transform.FindChild("CleanShoot3").gameObject;		
			spTimeAttackCleanShot5 = pnTimeAttackObj.transform.FindChild("CleanShoot5").gameObject;		
			spTimeAttackMiss = pnTimeAttackObj.transform.FindChild("Miss").gameObject;		
			
			spFever = pnTimeAttackObj.transform.FindChild("FeverSprite").gameObject;
			
			spTimeAttackLastShot.SetActive(false);
			spTimeAttackCleanShot3.SetActive(false);
			spTimeAttackCleanShot5.SetActive(false);
			spTimeAttackMiss.SetActive(false);
			
			spFever.SetActive(false);
		}
	}
	
	/// <summary>
	/// Builds the time-attack end panel the same way as TimeAttackLoad. SpriteBar1 holds the
	/// next-gift countdown label, SpriteBar2 is the prize bar and SpriteBar3 is the next-gift bar.
	/// </summary>
	private void TimeAttackEndLoad()
	{
		if (Talmeria.Up.Singleton<DataManager>.Instance.GetGameMode() != GameMode.TimeAttack)
		{
			return;
		}
		
		GameObject timeAttackEndPrefab = Resources.Load<GameObject>("UI/TimeAttackEndPanel");	
		pnTimeAttackEndObj = UnityEngine.Object.Instantiate(timeAttackEndPrefab) as UnityEngine.GameObject;	
		if (null != pnTimeAttackEndObj)
		{
			pnTimeAttackEndObj.transform.parent = pnRootObj.transform;
			pnTimeAttackEndObj.transform.localScale = new Vector3(1, 1, 1);
			
			//--------------------------------------------------------------------
			//	NextGiftBar
			spTimeAttackEndNextGiftTimeBar = pnTimeAttackEndObj.transform.FindChild("SpriteBar1").gameObject;
			if (null != spTimeAttackEndNextGiftTimeBar)
			{
				lbTimeAttackEndNextGiftTime = spTimeAttackEndNextGiftTimeBar.transform.FindChild("Label").gameObject;
			}
						
			spTimeAttackEndPrizeBar = pnTimeAttackEndObj.transform.FindChild("SpriteBar2").gameObject;
		
			spTimeAttackEndNextGiftBar = pnTimeAttackEndObj.transform.FindChild("SpriteBar3").gameObject;
			
			//--------------------------------------------------------------------
			//	Score
			Transform scoreTransform = pnTimeAttackEndObj.transform.FindChild("Score");
			if (null != scoreTransform)
			{				
				lbTimeAttackEndScoreText = scoreTransform.FindChild("ScoreText").gameObject;
				lbTimeAttackEndBestScoreText = scoreTransform.FindChild("BestText").gameObject;
			}
		}
	}	
	
	
	
	/// <summary>
	/// Shows the drawn ball and charges 100 coins on every draw, whether or not the ball is new. A
	/// ball already in ownBallList triggers the same-ball achievement and hides the "new" badge.
	/// Otherwise BallAdd records it and the badge is shown.
	/// </summary>
	public void PrizeBallResult(BallTableData.Data ballData)
	{
		txPrizeBall.mainTexture = Talmeria.Up.Singleton<AssetBundleManager>.Instance.AssetLoadUI("ball",ballData.FILENAME);
		lbPrizeBall.text = ballData.NAME;
		lbPrizeBall.ProcessText();
			
		Talmeria.Up.Singleton<GamePlayManager>.Instance.UpdateCoin(-100);
		
		if (Talmeria.Up.Singleton<FileGameData>.Instance.ownBallList.Contains(ballData.FILENAME))
		{
			Debug.Log("SAME_BALL : ACHIEVEMENT_ID_SAME_BALL");
			Talmeria.Up.Singleton<AchievementManager>.Instance.SetAchievement("ACHIEVEMENT_ID_SAME_BALL");
			
			spPrizeBallNewObj.SetActive(false);
		}
		else
		{
			BallAdd(ballData.FILENAME);
			spPrizeBallNewObj.SetActive(true);
		}
	}
	
	/// <summary>
	/// Records a newly owned ball. It adds the ball to ownBallList unconditionally, so callers
	/// check ownership first, and adds it to buyBallList only if absent. It then recomputes which
	/// backgrounds are ready, unlocks the ball in the menu lists, and saves last so all these
	/// changes are written together.
	/// </summary>
	public void BallAdd(string name)
	{
		Debug.Log("BallAdd : " + name);
		
		Talmeria.Up.Singleton<FileGameData>.Instance.ownBallList.Add(name);
		if (!Talmeria.Up.Singleton<FileGameData>.Instance.buyBallList.Contains(name))
		{	
			Talmeria.Up.Singleton<FileGameData>.Instance.buyBallList.Add(name);
		}
		
		Talmeria.Up.Singleton<AchievementManager>.Instance.SetAchievement("");
		
		BackgroundOpen();
		
		Talmeria.Up.Singleton<MenuUIManager>.Instance.BallPlayButtonActive(true, string.Empty);
		
		BallSlideItem ballSlideItem = Talmeria.Up.Singleton<MenuUIManager>.Instance.GetBallSlideItem(name);
		if (ballSlideItem != null)
			ballSlideItem.UnLock();
		
		BallListItem ballListItem = Talmeria.Up.Singleton<MenuUIManager>.Instance.GetBallListItem(name);
		if (ballListItem != null)
			ballListItem.UnLock();
		
		Talmeria.Up.Singleton<FileGameData>.Instance.Save();
	}
	
	/// <summary>
	/// Rebuilds BackgroundOpenReadyList from scratch. A background is listed when every ball in its
	/// NEEDBALL list is owned and the background itself is not yet owned. For example, a background
	/// needing balls a and b is skipped while only a is owned. One with an empty NEEDBALL qualifies
	/// as soon as it is not owned.
	/// </summary>
	public void BackgroundOpen()
	{
		Talmeria.Up.Singleton<FileGameData>.Instance.BackgroundOpenReadyList.Clear();
			
		for(int i=0; i<Talmeria.Up.Singleton<BackgroundTableData>.Instance.Count(); i++)
		{
			BackgroundTableData.Data data = Talmeria.Up.Singleton<BackgroundTableData>.Instance.GetData(i);
			if (data != null)
			{
				bool MeetTheRequirements = true;				
					
				for(int j=0; j<data.NEEDBALL.Count; j++)
				{
					if(!Talmeria.Up.Singleton<FileGameData>.Instance.ownBallList.Contains(data.NEEDBALL[j]))
					{
						MeetTheRequirements = false;	
					}
				}
				
				if(MeetTheRequirements)
				{
					if(!Talmeria.Up.Singleton<FileGameData>.Instance.ownBackgroundList.Contains(data.FILENAME))
					{
						Talmeria.Up.Singleton<FileGameData>.Instance.BackgroundOpenReadyList.Add(data.FILENAME);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Same flow as PrizeBallResult for characters, including the 100-coin charge. A new character
	/// is added to ownCharacterList and saved right away here, without the menu or background
	/// updates that balls get.
	/// </summary>
	public void PrizeCharacterResult(ChaTableData.Data chaData)
	{
		txPrizeCharacter.mainTexture = Talmeria.Up.Singleton<AssetBundleManager>.Instance.AssetLoadUI("character",chaData.FILENAME);
		lbPrizeCharacter.text = chaData.NAME;
		lbPrizeCharacter.ProcessText();
			
		Talmeria.Up.Singleton<GamePlayManager>.Instance.UpdateCoin(-100);
		
		if (Talmeria.Up.Singleton<FileGameData>.Instance.ownCharacterList.Contains(chaData.FILENAME))
		{
			Debug.Log("SAME_CHARACTER : ACHIEVEMENT_ID_SAME_CHARACTER");
			Talmeria.Up.Singleton<AchievementManager>.Instance.SetAchievement("ACHIEVEMENT_ID_SAME_CHARACTER");
			
			spPrizeCharacterNewObj.SetActive(false);
		}
		else
		{
			Talmeria.Up.Singleton<FileGameData>.Instance.ownCharacterList.Add(chaData.FILENAME);
			Talmeria.Up.Singleton<FileGameData>.Instance.Save();
			
			spPrizeCharacterNewObj.SetActive(true);
			
			//Achievement.
			Talmeria.Up.Singleton<AchievementManager>.Instance.SetAchievement("");
		}
	}
	
	///////////////////////////////////////////////////////////////////////
	public void PauseActive(bool bActive, bool count)
	{
		if(bActive)
		{
			PauseObj.SetActive(true);
			lbPauseCountDownObj.SetActive(false);			
			pnPauseObj.SetActive(bActive);
		}
		else if(count)
		{			
			UILabel lb = lbPauseCountDownObj.GetComponent<UILabel>();
			lb.text = "2";
			lb.ProcessText();	
			
			PauseObj.SetActive(false);
			lbPauseCountDownObj.SetActive(true);
		}
		else
		{
			pnPauseObj.SetActive(bActive);
		}
	}
	
	/// <summary>
	/// Sets the pause count-down text. It is meant to follow PauseActive(false, true), which makes
	/// the label visible.
	/// </summary>
	public void PauseCountDown(string time)
	{			
		UILabel lb = lbPauseCountDownObj.GetComponent<UILabel>();
		lb.text = time;
		lb.ProcessText();	
	}	
	
	/// <summary>
	/// Reports whether the gold-box cover's position tween is enabled on an active object.
	/// FreeGiftUIActive(true) disables it and FreeGiftBoxOpen enables it.
	/// </summary>
	public bool IsFreeBoxTween()
	{
		TweenPosition positionTween = spGoldBoxCover.GetComponent<TweenPosition>();
		return positionTween.isActiveAndEnabled;
	}
	
	/// <summary>
	/// True if either prize box cover's position tween is enabled and active.
	/// </summary>
	public bool IsPrizeBoxTween()
	{
		TweenPosition ballTween = prizeBallCoverObj.GetComponent<TweenPosition>();
		TweenPosition characterTween = prizeCharacterCoverObj.GetComponent<TweenPosition>();
		
		if (characterTween.isActiveAndEnabled || ballTween.isActiveAndEnabled)
			return true;
					
		return false;
	}
	
	/// <summary>
	/// Restarts the target dunk effect: it scales from 2 to 1 over one second while the alpha tween
	/// replays. The position tween is rewound and left disabled until MatchTargetDunkTweenPosition
	/// starts it. The from values are set before ResetToBeginning so the reset starts from the new
	/// values.
	/// </summary>
	public void MatchTargetDunkFx()
	{
		TweenScale ts = matchUI.targetDunkFx.GetComponent<TweenScale>();
		TweenAlpha ta = matchUI.targetDunkFx.GetComponent<TweenAlpha>();
		TweenPosition tp = matchUI.targetDunkFx.GetComponent<TweenPosition>();
		
		if (ts)
		{
			ts.from.x = 2;
			ts.from.y = 2;
			ts.to.x = 1;
			ts.to.y = 1;
			ts.duration = 1;
			ts.ResetToBeginning();
			ts.enabled = true;
		}
		
		if (ta)
		{
			ta.ResetToBeginning();
			ta.enabled = true;
		}
		
		if (tp)
		{
			tp.ResetToBeginning();
			tp.enabled = false;
		}
		
		matchUI.targetDunkFx.SetActive(true);
	}
	
	public void MatchTargetCleanFx()
	{
		TweenScale ts = matchUI.targetCleanFx.GetComponent<TweenScale>();
		TweenAlpha ta = matchUI.targetCleanFx.GetComponent<TweenAlpha>();
		
		if (ts)
		{
			ts.ResetToBeginning();
			ts.enabled = true;
		}
		
		if (ta)
		{
			ta.ResetToBeginning();
			ta.enabled = true;
		}
		
		matchUI.targetCleanFx.SetActive(true);
	}
	
	/// <summary>
	/// Starts the horizontal slide of the dunk effect, from x 260 to x 280 over 0.1 seconds.
	/// </summary>
	public void MatchTargetDunkTweenPosition()
	{
		TweenPosition tp = matchUI.targetDunkFx.GetComponent<TweenPosition>();
		
		if (tp)
		{
			tp.from.x = 260;
			tp.to.x = 280;
			tp.duration = 0.1f;
			tp.ResetToBeginning();
			tp.enabled = true;
		}
	}
	
	/// <summary>
	/// Changes the slide's range and duration but does not rewind or enable the tween. The values
	/// apply to a tween already running or to the next restart.
	/// </summary>
	public void MatchTargetDunkTweenRePosition(float fromX, float toX, float duration)
	{
		TweenPosition tp = matchUI.targetDunkFx.GetComponent<TweenPosition>();
		
		if (tp)
		{
			tp.from.x = fromX;
			tp.to.x = toX;
			tp.duration = duration;
		}
	}
	
	/// <summary>
	/// Chains scaling steps: the new start is the previous target. For example, after
	/// MatchTargetDunkFx (target 1,1), a call with 1.5, 1.5, 0.2 tweens from 1 to 1.5 over 0.2
	/// seconds, and the next call starts from 1.5.
	/// </summary>
	public void MatchTargetDunkTweenReScale(float toX, float toY, float duration)
	{
		TweenScale ts = matchUI.targetDunkFx.GetComponent<TweenScale>();
		
		if (ts)
		{
			ts.from.x = ts.to.x;
			ts.from.y = ts.to.y;
			ts.to.x = toX;
			ts.to.y = toY;
			ts.duration = duration;
			ts.ResetToBeginning();
			ts.enabled = true;
		}
	}
	
	/// <summary>
	/// Stops and rewinds the slide, then hides the dunk effect.
	/// </summary>
	public void MatchTargetDunkFxEnd()
	{	
		TweenPosition tp = matchUI.targetDunkFx.GetComponent<TweenPosition>();
		
		if (tp)
		{
			tp.ResetToBeginning();
			tp.enabled = false;
		}
		
		matchUI.targetDunkFx.SetActive(false);
	}
	
	public void MatchTargetCleanFxEnd()
	{	
		matchUI.targetCleanFx.SetActive(false);
	}
	
	/// <summary>
	/// Spawns a fresh copy of the dunk text prefab on every call and schedules its destruction 1.5
	/// seconds later, so overlapping dunks each get their own copy. Score 3 and Coin 10 show as
	/// "+3" and "+10". The white backdrop's alpha tween is disabled and rewound, and only the
	/// "Dunk" scale tween plays.
	/// </summary>
	public void DunkTextFx(int Score, int Coin)
	{		
		GameObject dunkTextFxObjOrigin = Resources.Load<GameObject>("UI/Dunk_Textfx");
		GameObject dunkTextFxObj = UnityEngine.Object.Instantiate(dunkTextFxObjOrigin) as UnityEngine.GameObject;	
		Destroy(dunkTextFxObj, 1.5f);
		
		dunkTextFxObj.transform.parent = pnRootObj.transform;
		dunkTextFxObj.transform.localScale = new Vector3(1, 1, 1);
		
		UILabel scoreLabel = dunkTextFxObj.transform.FindChild("Score").GetComponent<UILabel>();
		if(scoreLabel)
		{
			scoreLabel.text = "+"+ Score;
		}
		
		UILabel coinLabel = dunkTextFxObj.transform.FindChild("Coin").FindChild("Label").GetComponent<UILabel>();
		if(coinLabel)
		{
			coinLabel.text = "+"+Coin;
		}
		
		TweenAlpha whiteTween = dunkTextFxObj.transform.FindChild("WhiteBack").GetComponent<TweenAlpha>();
		whiteTween.enabled = false;
		whiteTween.ResetToBeginning();
		
		TweenScale tween = dunkTextFxObj.transform.FindChild("Dunk").GetComponent<TweenScale>();
		if (tween) 
		{
			tween.PlayForward();	
		}
		
	}
	
	/// <summary>
	/// Runs only when the loaded scene name contains "Game". It recreates the skill character, then
	/// spends one use of the selected skill character.
	/// </summary>
	public void SkillChaUIDefault()
	{
		if(!Application.loadedLevelName.Contains("Game"))
			return;
		
		Debug.Log("CreatSkilCha");	
		Talmeria.Up.Singleton<ChaManager>.Instance.DestorySkillCharacter();
		Talmeria.Up.Singleton<ChaManager>.Instance.CreateSkillCharacter();
		
		if(!string.IsNullOrEmpty(Talmeria.Up.Singleton<FileGameData>.Instance.selectSkillCha))
		{
			string skillCha = Talmeria.Up.Singleton<FileGameData>.Instance.selectSkillCha;
			// When the count reaches zero or less it is clamped to 0 and the selection is cleared.
			// For example, 1 becomes 0 and the selection becomes empty. skillCha still holds the
			// name, so the label below can show the clamped count.
			Talmeria.Up.Singleton<FileGameData>.Instance.ownSkillCount[skillCha]--;
			if(Talmeria.Up.Singleton<FileGameData>.Instance.ownSkillCount[skillCha] <= 0)
			{
				Talmeria.Up.Singleton<FileGameData>.Instance.ownSkillCount[skillCha] = 0;
				Talmeria.Up.Singleton<FileGameData>.Instance.selectSkillCha = string.Empty;
			}
			
			Talmeria.Up.Singleton<FileGameData>.Instance.Save();
			
			// Skips the UI refresh when the skill UI was not loaded; the decrement and save above
			// have already happened.
			if(null == gameSkillChaUI.skill1)
				return;
			
			gameSkillChaUI.skill1.SetActive(false);
			gameSkillChaUI.skill2.SetActive(false);
			
			// All four count sprites get white at half alpha, which dims them.
			Color color = Color.white;
			color.a = 0.5f;
			
			gameSkillChaUI.spCount1.color = color;
			gameSkillChaUI.spCount2.color = color;
			gameSkillChaUI.spCount3.color = color;
			gameSkillChaUI.spCount4.color = color;
			gameSkillChaUI.currentCount.text = Talmeria.Up.Singleton<FileGameData>.Instance.ownSkillCount[skillCha].ToString();
			gameSkillChaUI.currentCount.ProcessText();
			gameSkillChaUI.btSkillDunk.SetActive(false);
		}
	}
}
