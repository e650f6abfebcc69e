using LitJson;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The free gift table of the data bundle.
/// </summary>
public class GiftCoinTableData : Talmeria.Up.Singleton<GiftCoinTableData>
{
	public class Data
	{
		public int COIN;
	}

	List<Data> dataList = new List<Data>();

	protected override void Awake()
	{
		base.Awake();
		if (this != instance_)
		{
			return;
		}

		TextAsset table = Talmeria.Up.Singleton<AssetBundleManager>.Instance.AssetDataTable("data", "GiftCoinTable");
		if (null != table)
		{
			dataList = JsonMapper.ToObject<List<Data>>(table.text);
		}
	}

	/// <summary>
	/// The coins a free gift gives: the first row's, 0 with an empty table.
	/// </summary>
	public int GetCoin()
	{
		if (0 == dataList.Count)
		{
			return 0;
		}
		return dataList[0].COIN;
	}
}
