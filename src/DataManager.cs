/// <summary>
/// The current game's settings and state, shared by the gameplay and the UI.
/// </summary>
public class DataManager : Talmeria.Up.Singleton<DataManager>
{
	public class TimeAttackData
	{
		/// <summary>
		/// Seconds a TimeAttack game lasts.
		/// </summary>
		public int PlayTime = 60;
	}

	public class TargetInfo
	{
		public int Score;
		public string Nickname = string.Empty;
	}

	public class MatchData
	{
		public int addCoin;
		/// <summary>
		/// The opponent.
		/// </summary>
		public TargetInfo targetInfo = new TargetInfo();
	}

	public delegate void CleanShootCountEvent(int count);
	/// <summary>
	/// Raised by the gameplay when the clean-shot streak changes.
	/// </summary>
	public CleanShootCountEvent cleanShootCountEvent;

	/// <summary>
	/// Set by the menu or the scene before the game UI loads.
	/// </summary>
	public GameMode gameMode;
	public TimeAttackData timeAttackData = new TimeAttackData();
	public MatchData matchData = new MatchData();
	/// <summary>
	/// The current game's score.
	/// </summary>
	public int goalPoint;
	public bool bFever;

	public GameMode GetGameMode()
	{
		return gameMode;
	}

	public int GetGoalPoint()
	{
		return goalPoint;
	}

	public bool IsFeverMode()
	{
		return bFever;
	}
}
