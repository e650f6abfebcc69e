using UnityEngine;

public class ChaManager : Talmeria.Up.Singleton<ChaManager>
{
	/// <summary>
	/// Which camera position the game uses; the wind arrows flip with it.
	/// </summary>
	public int cameraPosIndex;
	/// <summary>
	/// The shooter, set in the scene.
	/// </summary>
	public GameObject chaObj;

	GameObject skillChaObj;

	/// <summary>
	/// Loads the selected skill character from the character bundle, if one is selected.
	/// </summary>
	public void CreateSkillCharacter()
	{
		string skillCha = Talmeria.Up.Singleton<FileGameData>.Instance.selectSkillCha;
		if (false == string.IsNullOrEmpty(skillCha))
		{
			skillChaObj = Talmeria.Up.Singleton<AssetBundleManager>.Instance.AssetInstantiate("character", skillCha);
		}
	}

	public void DestorySkillCharacter()
	{
		if (null != skillChaObj)
		{
			Destroy(skillChaObj);
			skillChaObj = null;
		}
	}
}
