using UnityEngine;

public class AchievementManager : Talmeria.Up.Singleton<AchievementManager>
{
	/// <summary>
	/// Reports the achievement as complete to the sign-in service.
	/// </summary>
	public void SetAchievement(string id)
	{
		Social.ReportProgress(id, 100.0, (bool success) =>
		{
			Debug.Log("Achievement " + id + " : " + success);
		});
	}
}
