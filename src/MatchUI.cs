/*
 * Fetches the Match HUD from a UI root in one Load call and keeps direct references to its objects
 * and labels. Load hides the score effects and the seven dunk gauge steps so they start off. The
 * panels, the count down and the wind sprites keep whatever state they were built with.
 * ChallengeUI uses Hidden for the same hide-on-load lookups.
 */
using UnityEngine;

/// <summary>
/// The Match HUD under "UI Root_Game": MatchPanel, MatchPausePanel and MatchEndPanel. Every child
/// is required, since GameUIManager uses the wind sprites and panels in every mode.
/// </summary>
public class MatchUI
{
	public GameObject pnObj;
	public GameObject pnPauseObj;
	public GameObject pnEndObj;
	public GameObject pnWinObj;
	public GameObject pnDefeatObj;
	public GameObject pnDrawObj;
	public GameObject countDownObj;
	public UILabel lbScoreText;

	public GameObject wind1_On;
	public GameObject wind1_Off;
	public GameObject wind2_On;
	public GameObject wind2_Off;
	public GameObject wind3_On;
	public GameObject wind3_Off;

	public GameObject plus1;
	public GameObject plus3;
	public GameObject miss;
	public GameObject cleanShot3;
	public GameObject targetDunkFx;
	public GameObject targetCleanFx;

	public UILabel lbEndScoreText;
	public UILabel lbEndNicknameText;
	public UILabel lbEndCoinText;
	public UILabel lbEndWinScoreText;
	public UILabel lbEndTargetScoreText;
	public UILabel lbEndTargetNicknameText;

	public int dunkGage;
	/// <summary>
	/// dunkGages[i] holds Gage(i + 1), so index 0 is Gage1 and index 6 is Gage7.
	/// </summary>
	public GameObject[] dunkGages = new GameObject[7];

	public void Load(GameObject root)
	{
		// No null checks follow: a missing panel or child stops Load with a NullReferenceException
		// at its .gameObject or GetComponent access.
		Transform panel = root.transform.FindChild("MatchPanel");
		pnObj = panel.gameObject;
		countDownObj = panel.FindChild("CountDown").gameObject;
		lbScoreText = panel.FindChild("ScoreLabel").GetComponent<UILabel>();

		Transform wind = panel.FindChild("WindBackSprite");
		wind1_On = wind.FindChild("Wind1_On").gameObject;
		wind1_Off = wind.FindChild("Wind1_Off").gameObject;
		wind2_On = wind.FindChild("Wind2_On").gameObject;
		wind2_Off = wind.FindChild("Wind2_Off").gameObject;
		wind3_On = wind.FindChild("Wind3_On").gameObject;
		wind3_Off = wind.FindChild("Wind3_Off").gameObject;

		// The effects show only while they play.
		plus1 = Hidden(panel, "Plus1Sprite");
		plus3 = Hidden(panel, "Plus3Sprite");
		miss = Hidden(panel, "Miss");
		cleanShot3 = Hidden(panel, "CleanShot3");
		targetDunkFx = Hidden(panel, "TargetDunkFx");
		targetCleanFx = Hidden(panel, "TargetCleanFx");

		// The gauge starts empty.
		Transform gage = panel.FindChild("DunkGage");
		for (int i = 0; i < dunkGages.Length; i++)
		{
			dunkGages[i] = Hidden(gage, "Gage" + (i + 1));
		}

		// MatchPausePanel and MatchEndPanel are looked up under the root, beside MatchPanel rather
		// than inside it.
		pnPauseObj = root.transform.FindChild("MatchPausePanel").gameObject;

		Transform end = root.transform.FindChild("MatchEndPanel");
		pnEndObj = end.gameObject;
		pnWinObj = end.FindChild("Win").gameObject;
		pnDefeatObj = end.FindChild("Defeat").gameObject;
		pnDrawObj = end.FindChild("Draw").gameObject;
		lbEndScoreText = end.FindChild("ScoreLabel").GetComponent<UILabel>();
		lbEndNicknameText = end.FindChild("NicknameLabel").GetComponent<UILabel>();
		lbEndCoinText = end.FindChild("CoinLabel").GetComponent<UILabel>();
		lbEndWinScoreText = end.FindChild("WinScoreLabel").GetComponent<UILabel>();
		lbEndTargetScoreText = end.FindChild("TargetScoreLabel").GetComponent<UILabel>();
		lbEndTargetNicknameText = end.FindChild("TargetNicknameLabel").GetComponent<UILabel>();
	}

	/// <summary>
	/// The child of that name, hidden.
	/// </summary>
	public static GameObject Hidden(Transform parent, string name)
	{
		// Only this object is deactivated, which also hides its children in the hierarchy;
		// returning it lets a caller store it in one step.
		GameObject obj = parent.FindChild(name).gameObject;
		obj.SetActive(false);
		return obj;
	}
}
