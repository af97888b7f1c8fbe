/// <summary>
/// Achievement kinds; Standart is 0 and Incremental is 1.
/// </summary>
public enum LLAchievementType
{
	Standart,
	Incremental
}
