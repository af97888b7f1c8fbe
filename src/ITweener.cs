/// <summary>
/// A tween as its callbacks see it: how far it has played and which way it runs.
/// </summary>
public interface ITweener
{
	float Factor { get; }

	bool IsReversed { get; set; }
}
