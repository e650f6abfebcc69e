using LitJson;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The background table of the data bundle: each background and the balls that unlock it.
/// </summary>
public class BackgroundTableData : Talmeria.Up.Singleton<BackgroundTableData>
{
	public class Data
	{
		public string FILENAME;
		public List<string> NEEDBALL = new List<string>();
	}

	List<Data> dataList = new List<Data>();

	protected override void Awake()
	{
		base.Awake();
		if (this != instance_)
		{
			return;
		}

		TextAsset table = Talmeria.Up.Singleton<AssetBundleManager>.Instance.AssetDataTable("data", "BackgroundTable");
		if (null != table)
		{
			dataList = JsonMapper.ToObject<List<Data>>(table.text);
		}
	}

	public int Count()
	{
		return dataList.Count;
	}

	/// <summary>
	/// Null when i is out of range.
	/// </summary>
	public Data GetData(int i)
	{
		if (0 > i || dataList.Count <= i)
		{
			return null;
		}
		return dataList[i];
	}
}
