/*
 * Builds the scene's court objects from prefabs in the asset bundle folder "background" and then
 * moves them. When the singleton starts, Load creates the ball stand, the dunk effect, the chosen
 * background, the rim net and two height markers, then sets the skybox. The move methods raise or
 * lower the ball stand parts and the rim net together. The rim net's load-time height is kept as
 * the base for every move. Load must run before the move and rim net methods, since they use the
 * objects it creates.
 */
using Talmeria.Up;
using UnityEngine;
using System;
using System.Collections.Generic;

public class BackgroundManager : Singleton<BackgroundManager>
{
	GameObject ballStandObj;
	GameObject backGroundObj;
	public GameObject rimnetObj;
	public GameObject minObj;
	public GameObject maxObj;
	public GameObject ringObj;

	float rimnetDefaultHeight;

	GameObject FeverFx;
	public GameObject dunkEffect;
	public List<ParticleSystem> dunkEffectParticle = new List<ParticleSystem>();

	protected override void Awake ()
	{
		base.Awake ();
		// Only the live singleton instance loads, so a second copy creates no duplicate prefabs.
		if (this != instance_)
		{
			return;
		}

		Load();
	}

	public void Load()
	{
		//<summary>
		//백보드 로딩
		//light map때문에 로딩 되있는 곳에 셋해줌
		//</summary>
		ballStandObj = AssetBundleManager.Instance.AssetInstantiate("background", "ballstand_01");
		if (null != ballStandObj)
		{
			// FeverFx stays null when the ball stand fails to load; FeverFxActive checks for that.
			FeverFx = ballStandObj.transform.FindChild("Fever_Fx").gameObject;
			FeverFx.SetActive(false);
		}
		
		dunkEffect = AssetBundleManager.Instance.AssetInstantiate("background", "DunkEffect_01");
		
		if (null != dunkEffect)
		{
			ringObj = ballStandObj.transform.FindChild("ballstand_03").gameObject;
			dunkEffect.transform.parent = ringObj.transform;
			// The position is local to the ring, so the effect follows the ring when the stand
			// moves.
			dunkEffect.transform.localPosition = new Vector3 (0, 300, 373);
			// The list is cleared first so a repeated Load does not keep particle systems from an
			// earlier effect.
			dunkEffectParticle.Clear();
			for(int i=0; i<dunkEffect.transform.childCount; i++)
			{
				Transform child = dunkEffect.transform.GetChild(i);
				ParticleSystem ps = child.GetComponent<ParticleSystem>();
				if (null != ps)
				{
					// Each direct child's particles are stopped at load and kept in the list for
					// later playback.
					ps.Stop();
					dunkEffectParticle.Add(ps);
				}
			}
		}


		//<summary>
		//배경화면 로딩
		//light map때문에 로딩 되있는 곳에 셋해줌
		//</summary>
		backGroundObj = AssetBundleManager.Instance.AssetInstantiate("background", FileGameData.Instance.currentBackground);

		if (null != backGroundObj)
		{
			// Only direct children of the background are scanned for lightmap components.
			for (int i=0; i<backGroundObj.transform.childCount; i++)
			{
				Transform child = backGroundObj.transform.GetChild(i);
				SetLightmapsManually light = child.GetComponent<SetLightmapsManually>();

				if (null != light)
				{
					light.m_setLightmapArray = true;
					light.m_setLightmapValues = true;
				}
			}
		}
		
		//<summary>
		//골대 로딩
		//</summary>
		rimnetObj = AssetBundleManager.Instance.AssetInstantiate("background", "Rimnet");
		
		if (null != rimnetObj)
		{
			// The world height at load becomes the base height for both move methods.
			rimnetDefaultHeight = rimnetObj.transform.position.y;
		}
				
		//<summary>
		//HA에서 사용하는 랜덤 이동 min max값을 보여줌.
		//테스트용
		//</summary>
		minObj = AssetBundleManager.Instance.AssetInstantiate("background", "L1-min");
		maxObj = AssetBundleManager.Instance.AssetInstantiate("background", "L1-max");

		MenuUIManager.Instance.SetSkyBox (FileGameData.Instance.currentBackground);

		return;
	}

	void Start () {
	
	}

	void Update () {
	
	}

	public void BallStandDefaultMove()
	{
		// Only the three named children are set to world height 0; other children keep their
		// positions.
		for (int i=0; i<ballStandObj.transform.childCount; i++)
		{
			Transform trans = ballStandObj.transform.GetChild(i);
			Vector3 position = trans.position;
			position.y = 0.0f;
			
			
			if("ballstand_02" == trans.name)
			{
				trans.position = position ;
			}
			else if("ballstand_03" == trans.name)
			{
				trans.position = position ;
			}
			else if("ballstand_backboard" == trans.name)
			{
				trans.position = position ;
			}
		}
		
		Vector3 rimnetPosition = rimnetObj.transform.position;
		rimnetPosition.y = rimnetDefaultHeight;
		rimnetObj.transform.position = rimnetPosition;
	}

	public void BallStandRandomMove()
	{
		if( null == ballStandObj )
		{
			return ;
		}
		// The offset is an absolute world height for the stand parts but is added to the rim net's
		// base. For example, an offset of 1.5 with a base of 3.0 puts the parts at 1.5 and the rim
		// net at 4.5.
		float randomHeightOffset = UnityEngine.Random.Range( HighArcBackBoardSetting.Instance.minHeight, HighArcBackBoardSetting.Instance.maxHeight );
		
		for (int i=0; i<ballStandObj.transform.childCount; i++)
		{
			Transform trans = ballStandObj.transform.GetChild(i);
			Vector3 position = trans.position;
			position.y = randomHeightOffset;
			
			
			if("ballstand_02" == trans.name)
			{
				trans.position = position ;
			}
			else if("ballstand_03" == trans.name)
			{
				trans.position = position ;
			}
			else if("ballstand_backboard" == trans.name)
			{
				trans.position = position ;
			}
		}
		
		Vector3 rimnetPosition = rimnetObj.transform.position;
		rimnetPosition.y = rimnetDefaultHeight + randomHeightOffset;
		rimnetObj.transform.position = rimnetPosition;
	}
	
	public void RimnetColliderActive()
	{
		// Every direct child of the rim net is switched back on, whatever it was doing before.
		for( int i = 0; i < rimnetObj.transform.childCount; ++i )
		{
			Transform trans = rimnetObj.transform.GetChild(i);
			
			if( null != trans )
			{
				trans.gameObject.SetActive(true);
			}
		}
	}

	public bool GetRimnetActiveState(int idx)
	{
		// Index 1 checks GoalCheck1 and index 2 checks GoalCheck2. Any other index, or a missing
		// child, returns false.
		if (idx == 1)
		{
			Transform trans = rimnetObj.transform.FindChild("GoalCheck1");
			if (null != trans)
			{
				return trans.gameObject.activeSelf;
			}
		}
		if (idx == 2)
		{
			Transform trans = rimnetObj.transform.FindChild("GoalCheck2");
			if (null != trans)
			{
				return trans.gameObject.activeSelf;
			}
		}

		return false;
	}

	public void FeverFxActive(bool bActive)
	{
		if (null != FeverFx)
		{
			FeverFx.SetActive(bActive);
		}
	}
}
