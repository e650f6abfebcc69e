public class PhotonManager : Talmeria.Up.Singleton<PhotonManager>
{
	/// <summary>
	/// Sends this player's score to the other player.
	/// </summary>
	public void ScoreSend(int score)
	{
		PhotonView view = GetComponent<PhotonView>();
		if (null == view)
		{
			view = gameObject.AddComponent<PhotonView>();
		}
		view.RPC("ScoreReceive", PhotonTargets.Others, score);
	}
}
