/// <summary>
/// The ordinal names skip Fourth, Fifth and Seventh, so Sixth is 4 and Tenth is 7.
/// </summary>
public enum TutorialCatType
{
	None,
	First,
	Second,
	Third,
	Sixth,
	Eighth,
	Ninth,
	Tenth
}
