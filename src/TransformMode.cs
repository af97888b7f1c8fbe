/// <summary>
/// Local or World space; Local is 0, the default for an unset field.
/// </summary>
public enum TransformMode
{
	Local,
	World
}
