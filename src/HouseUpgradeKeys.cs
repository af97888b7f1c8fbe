/// <summary>
/// String keys for house upgrades; the boosters here pass garage, cat_statue and helicopter to
/// HouseUpgradesList to scale their effects.
/// </summary>
public class HouseUpgradeKeys
{
    public const string HOUSE_UPGRADE_HOUSE = "house";
    public const string HOUSE_UPGRADE_LAWN = "lawn";
    public const string HOUSE_UPGRADE_VAULT = "vault";
    public const string HOUSE_UPGRADE_GARAGE = "garage";
    public const string HOUSE_UPGRADE_STATUE = "statue";
    public const string HOUSE_UPGRADE_POOL = "pool";
    public const string HOUSE_UPGRADE_DANCE_FLOOR = "dance_floor";
    public const string HOUSE_UPGRADE_GIRLS = "girls";
    public const string HOUSE_UPGRADE_CAT_STATUE = "cat_statue";
    public const string HOUSE_UPGRADE_HELICOPTER = "helicopter";
}
