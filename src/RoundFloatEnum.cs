/// <summary>
/// DontRoundFloat is -1, and each other value equals the digits kept; for example,
/// RoundTo2DiginAfterPoint is 2.
/// </summary>
public enum RoundFloatEnum
{
	DontRoundFloat = -1,
	RoundToInteger,
	RoundTo1DiginAfterPoint,
	RoundTo2DiginAfterPoint,
	RoundTo3DiginAfterPoint,
	RoundTo4DiginAfterPoint
}
