using LitJson;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The local record of downloaded bundles, keyed by file path, kept as json in
/// persistentDataPath.
/// </summary>
public class VersionData : Talmeria.Up.Singleton<VersionData>
{
	const string FILE_NAME = "version.json";

	Dictionary<string, DownLoadNode> bundleList = new Dictionary<string, DownLoadNode>();

	string GetFilePath()
	{
		return Path.Combine(Application.persistentDataPath, FILE_NAME);
	}

	/// <summary>
	/// Reads the record back; with no file the record is empty.
	/// </summary>
	public void Load()
	{
		bundleList = new Dictionary<string, DownLoadNode>();

		if (false == CheckFile())
		{
			return;
		}

		bundleList = JsonMapper.ToObject<Dictionary<string, DownLoadNode>>(File.ReadAllText(GetFilePath()));
	}

	public bool CheckFile()
	{
		return File.Exists(GetFilePath());
	}

	/// <summary>
	/// True when the record holds this path with the same hash and size.
	/// </summary>
	public bool FileListCheck(string hash, string path, int size)
	{
		DownLoadNode node;
		if (false == bundleList.TryGetValue(path, out node))
		{
			return false;
		}

		return hash == node.hashCode && size == node.size;
	}

	public void UpdateFile(string hash, string path, int size)
	{
		DownLoadNode node = new DownLoadNode();
		node.hashCode = hash;
		node.filePath = path;
		node.size = size;
		bundleList[path] = node;
	}

	public void Save()
	{
		File.WriteAllText(GetFilePath(), JsonMapper.ToJson(bundleList));
	}

	public Dictionary<string, DownLoadNode> GetBundleList()
	{
		return bundleList;
	}
}
