/// <summary>
/// Pairs an upgrade ID string with its integer upgrade level.
/// </summary>
public struct UpgradeHouseElementInfo
{
	public string upgradeID;

	public int upgradeLevel;
}
