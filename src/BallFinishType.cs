/// <summary>
/// How a shot ended: missed, scored, or scored without touching the rim.
/// </summary>
public enum BallFinishType
{
	Miss,
	Normal,
	Clean
}
