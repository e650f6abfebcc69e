using UnityEngine;

public class GamePlayManager : Talmeria.Up.Singleton<GamePlayManager>
{
	public delegate void CoinUpdateEvent(int coin);
	public CoinUpdateEvent coinUpdateEvent;

	public AudioClip audioResult;
	public AudioClip audioFreeGift;

	/// <summary>
	/// Adds to the saved coins (negative to spend), saves, and tells the listeners the new total.
	/// </summary>
	public void UpdateCoin(int add)
	{
		FileGameData data = Talmeria.Up.Singleton<FileGameData>.Instance;
		data.coin += add;
		data.Save();

		if (null != coinUpdateEvent)
		{
			coinUpdateEvent(data.coin);
		}
	}

	/// <summary>
	/// Keeps a new challenge best score, saves, and shows the challenge end panel.
	/// </summary>
	public void ChallengeGameEnd()
	{
		FileGameData data = Talmeria.Up.Singleton<FileGameData>.Instance;
		int score = Talmeria.Up.Singleton<DataManager>.Instance.GetGoalPoint();
		if (score > data.challengeBestScore)
		{
			data.challengeBestScore = score;
		}
		data.Save();

		Talmeria.Up.Singleton<GameUIManager>.Instance.ChallengeEndUIActive(true);
	}
}
