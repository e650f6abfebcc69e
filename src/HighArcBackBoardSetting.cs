/// <summary>
/// The range of the backboard's random height, set in the scene.
/// </summary>
public class HighArcBackBoardSetting : Talmeria.Up.Singleton<HighArcBackBoardSetting>
{
	public float minHeight;
	public float maxHeight;
}
