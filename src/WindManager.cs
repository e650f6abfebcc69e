public class WindManager : Talmeria.Up.Singleton<WindManager>
{
	public delegate void SetWindEvent();
	/// <summary>
	/// Raised by whoever changes the wind, after changing it.
	/// </summary>
	public SetWindEvent setWindEvent;

	Wind wind = new Wind();

	/// <summary>
	/// The current wind; callers change it in place.
	/// </summary>
	public Wind GetWindInfo()
	{
		return wind;
	}
}
