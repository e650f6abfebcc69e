/*
 * Holds the player's coins, best scores, owned and bought items, selected skill character, skill
 * counts and next free gift time, and mirrors them to a json file in persistentDataPath. Awake
 * loads the file once, for the surviving instance only. Save copies every field into a SaveData
 * and rewrites the whole file, and Load copies the fields back the same way. Both copies must list
 * the same fields, or a field would be saved but not restored, or the reverse.
 */
using LitJson;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The player's saved data, kept as json in persistentDataPath and read back when it wakes.
/// </summary>
public class FileGameData : Talmeria.Up.Singleton<FileGameData>
{
	const string FILE_NAME = "FileGameData.json";

	public int coin;
	public string currentBackground = "background_01";
	public int challengeBestScore;
	public int timeAttackBestScore;
	public List<string> ownBallList = new List<string>();
	public List<string> buyBallList = new List<string>();
	public List<string> ownBackgroundList = new List<string>();
	public List<string> BackgroundOpenReadyList = new List<string>();
	public List<string> ownCharacterList = new List<string>();
	public string selectSkillCha = string.Empty;
	public Dictionary<string, int> ownSkillCount = new Dictionary<string, int>();
	/// <summary>
	/// With no save file this stays at DateTime.MinValue, which makes GetNextGiftRemainTime
	/// negative.
	/// </summary>
	public DateTime nextGiftTime;

	/// <summary>
	/// The file's shape: the fields above (LitJson cannot build a MonoBehaviour).
	/// </summary>
	class SaveData
	{
		public int coin;
		public string currentBackground;
		public int challengeBestScore;
		public int timeAttackBestScore;
		public List<string> ownBallList;
		public List<string> buyBallList;
		public List<string> ownBackgroundList;
		public List<string> BackgroundOpenReadyList;
		public List<string> ownCharacterList;
		public string selectSkillCha;
		public Dictionary<string, int> ownSkillCount;
		public DateTime nextGiftTime;
	}

	protected override void Awake()
	{
		base.Awake();
		// A duplicate has already been destroyed by base.Awake and returns here, so only the kept
		// instance reads the file.
		if (this != instance_)
		{
			return;
		}

		Load();
	}

	string GetFilePath()
	{
		return Path.Combine(Application.persistentDataPath, FILE_NAME);
	}

	/// <summary>
	/// Negative once the next free gift is available.
	/// </summary>
	public TimeSpan GetNextGiftRemainTime()
	{
		// For example, a nextGiftTime of 10:30 with the clock at 10:00 gives 30 minutes; once the
		// clock passes 10:30 the result turns negative.
		return nextGiftTime - DateTime.Now;
	}

	public void Save()
	{
		SaveData data = new SaveData();
		data.coin = coin;
		data.currentBackground = currentBackground;
		data.challengeBestScore = challengeBestScore;
		data.timeAttackBestScore = timeAttackBestScore;
		// The lists and the dictionary are assigned, not copied, which is enough because data
		// lives only until the write below.
		data.ownBallList = ownBallList;
		data.buyBallList = buyBallList;
		data.ownBackgroundList = ownBackgroundList;
		data.BackgroundOpenReadyList = BackgroundOpenReadyList;
		data.ownCharacterList = ownCharacterList;
		data.selectSkillCha = selectSkillCha;
		data.ownSkillCount = ownSkillCount;
		data.nextGiftTime = nextGiftTime;

		File.WriteAllText(GetFilePath(), JsonMapper.ToJson(data));
	}

	/// <summary>
	/// With no file the defaults stay.
	/// </summary>
	void Load()
	{
		if (false == File.Exists(GetFilePath()))
		{
			return;
		}

		SaveData data = JsonMapper.ToObject<SaveData>(File.ReadAllText(GetFilePath()));

		coin = data.coin;
		currentBackground = data.currentBackground;
		challengeBestScore = data.challengeBestScore;
		timeAttackBestScore = data.timeAttackBestScore;
		ownBallList = data.ownBallList;
		buyBallList = data.buyBallList;
		ownBackgroundList = data.ownBackgroundList;
		BackgroundOpenReadyList = data.BackgroundOpenReadyList;
		ownCharacterList = data.ownCharacterList;
		selectSkillCha = data.selectSkillCha;
		ownSkillCount = data.ownSkillCount;
		nextGiftTime = data.nextGiftTime;
	}
}
