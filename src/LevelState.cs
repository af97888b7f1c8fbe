/// <summary>
/// UsualDancers is set to 3, so the values run 0, 1, then 3 to 6.
/// </summary>
public enum LevelState
{
	None,
	WaitingForStart,
	UsualDancers = 3,
	BossDancers,
	Finish,
	WaitingAnnouncer
}
