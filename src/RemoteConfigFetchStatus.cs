/// <summary>
/// Fetch outcomes; NoFetchYet is 0, the default before any status is assigned.
/// </summary>
public enum RemoteConfigFetchStatus
{
	NoFetchYet,
	Success,
	Failure,
	Throttled
}
