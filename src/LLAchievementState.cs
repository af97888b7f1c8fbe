/// <summary>
/// Achievement visibility; Unlocked is 0, the default of an unset field.
/// </summary>
public enum LLAchievementState
{
	Unlocked,
	Revealed,
	Hidden
}
