/// <summary>
/// Rapper states for idling, money throwing, dancer entrances and exits, and boss death; None is 0.
/// </summary>
public enum RapperState
{
	None,
	Idle,
	MoneyThrowStart,
	MoneyThrowIdle,
	MoneyGun,
	DancerAppearFunny,
	DancerAppearStandard,
	DancerAppearBoss,
	DancerLeave,
	BossDeath
}
