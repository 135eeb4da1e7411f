/// <summary>
/// Values compared with the int Gameplay.STATE, so they are int constants rather than an enum.
/// </summary>
public static class GameplayState
{
	public const int Playing = Gameplay.STATE_RUNNING;
	/// <summary>
	/// Differs from every Gameplay.STATE_* value.
	/// </summary>
	public const int Revived = 4;
}
