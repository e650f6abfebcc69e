using UnityEngine;

/// <summary>
/// The Challenge HUD under "UI Root_Game": ChallengePanel and ChallengeEndPanel. A missing panel
/// leaves its fields null.
/// </summary>
public class ChallengeUI
{
	public GameObject pnEndObj;
	public GameObject spEndNextGiftTimeBar;
	public GameObject spEndNextGiftBar;
	public GameObject spMiss;
	public GameObject spCleanShot;

	public int dunkGage;
	public GameObject[] dunkGages = new GameObject[7];

	public void Load(GameObject root)
	{
		Transform panel = root.transform.FindChild("ChallengePanel");
		if (null != panel)
		{
			// The effects show only while they play, and the gauge starts empty.
			spMiss = MatchUI.Hidden(panel, "Miss");
			spCleanShot = MatchUI.Hidden(panel, "CleanShot");

			Transform gage = panel.FindChild("DunkGage");
			for (int i = 0; i < dunkGages.Length; i++)
			{
				dunkGages[i] = MatchUI.Hidden(gage, "Gage" + (i + 1));
			}
		}

		Transform end = root.transform.FindChild("ChallengeEndPanel");
		if (null != end)
		{
			pnEndObj = end.gameObject;
			spEndNextGiftTimeBar = end.FindChild("NextGiftTimeBar").gameObject;
			spEndNextGiftBar = end.FindChild("NextGiftBar").gameObject;
		}
	}
}
