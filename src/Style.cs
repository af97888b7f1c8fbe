/// <summary>
/// Playback styles Once, Loop and PingPong; Once is the default 0.
/// </summary>
public enum Style
{
	Once,
	Loop,
	PingPong
}
