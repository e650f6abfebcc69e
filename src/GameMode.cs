/// <summary>
/// The three play modes; Program's first argument names one by its text.
/// </summary>
public enum GameMode
{
	TimeAttack,
	Challenge,
	Match
}
