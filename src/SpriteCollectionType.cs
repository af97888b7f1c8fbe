/// <summary>
/// Five sprite collections listed alphabetically; None is 0.
/// </summary>
public enum SpriteCollectionType
{
	None,
	Club,
	Discoclub,
	Hills,
	Slum,
	Street
}
