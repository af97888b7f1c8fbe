/// <summary>
/// Which boss button the game screen shows: none, Leave (during the fight) or Fight (the boss may be
/// called again).
/// </summary>
public enum BossButtonsState
{
	None,
	Leave,
	Fight
}
