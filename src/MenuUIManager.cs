using UnityEngine;

/// <summary>
/// The menu's UI. In the Game scene it is made on demand with no children, so the lookups find
/// nothing there.
/// </summary>
public class MenuUIManager : Talmeria.Up.Singleton<MenuUIManager>
{
	public void SetSkyBox(string background)
	{
		RenderSettings.skybox = Resources.Load<Material>("Skybox/" + background);
	}

	public void BallPlayButtonActive(bool bActive, string ball)
	{
		Transform button = transform.FindChild("bt_BallPlay");
		if (null != button)
		{
			button.gameObject.SetActive(bActive);
		}
	}

	public BallSlideItem GetBallSlideItem(string name)
	{
		return FindItem<BallSlideItem>(name);
	}

	public BallListItem GetBallListItem(string name)
	{
		return FindItem<BallListItem>(name);
	}

	/// <summary>
	/// The T among the children, inactive ones too, whose object is called name; null if none.
	/// </summary>
	T FindItem<T>(string name) where T : Component
	{
		foreach (T item in gameObject.GetComponentsInChildren<T>(true))
		{
			if (name == item.gameObject.name)
			{
				return item;
			}
		}
		return null;
	}
}
