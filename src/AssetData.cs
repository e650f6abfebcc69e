using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The loaded bundles of one group folder.
/// </summary>
public class AssetData
{
	public List<AssetBundle> asset = new List<AssetBundle>();
}
