/*
 * Looks up the skill character panel under a UI root and keeps its two skill objects, four count
 * sprites, count label and dunk button. Once the panel is found, every named child must exist,
 * because each lookup uses its result at once.
 */
using UnityEngine;

/// <summary>
/// The skill character panel under "UI Root_Game": SkillChaPanel. Without it every field stays
/// null.
/// </summary>
public class GameSkillChaUI
{
	public GameObject pnObj;
	public GameObject skill1;
	public GameObject skill2;
	public UISprite spCount1;
	public UISprite spCount2;
	public UISprite spCount3;
	public UISprite spCount4;
	public UILabel currentCount;
	public GameObject btSkillDunk;

	public void Load(GameObject root)
	{
		Transform panel = root.transform.FindChild("SkillChaPanel");
		if (null == panel)
		{
			return;
		}

		pnObj = panel.gameObject;
		skill1 = panel.FindChild("Skill1").gameObject;
		skill2 = panel.FindChild("Skill2").gameObject;
		// Count1 to Count4 must each carry a UISprite, or that field is left null.
		spCount1 = panel.FindChild("Count1").GetComponent<UISprite>();
		spCount2 = panel.FindChild("Count2").GetComponent<UISprite>();
		spCount3 = panel.FindChild("Count3").GetComponent<UISprite>();
		spCount4 = panel.FindChild("Count4").GetComponent<UISprite>();
		currentCount = panel.FindChild("CountLabel").GetComponent<UILabel>();
		btSkillDunk = panel.FindChild("bt_SkillDunk").gameObject;
	}
}
