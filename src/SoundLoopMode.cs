/// <summary>
/// Loop modes DoNotLoop, LoopSubitem and LoopSequence; DoNotLoop is 0.
/// </summary>
public enum SoundLoopMode
{
	DoNotLoop,
	LoopSubitem,
	LoopSequence
}
