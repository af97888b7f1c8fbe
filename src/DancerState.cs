/// <summary>
/// Twerk states run from start to fastest in increasing numeric order.
/// </summary>
public enum DancerState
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
