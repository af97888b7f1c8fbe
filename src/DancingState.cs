/// <summary>
/// Dancer states from Appear through the twerk speeds to Death and Leave; None is 0.
/// </summary>
public enum DancingState
{
	None,
	Appear,
	Idle,
	TwerkStart,
	TwerkUsual,
	TwerkFast,
	TwerkFastest,
	Death,
	Leave
}
