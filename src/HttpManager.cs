public class HttpManager : Talmeria.Up.Singleton<HttpManager>
{
	public string nickname = string.Empty;
	/// <summary>
	/// The player's recorded match score; -1 when there is none.
	/// </summary>
	public int score = -1;

	public string GetNickname()
	{
		return nickname;
	}

	public int GetScore()
	{
		return score;
	}
}
