/// <summary>
/// A store product of the upgrades panel; it is bought as any StoreItem.
/// </summary>
public class StoreItemUpgrade : StoreItem
{
}
