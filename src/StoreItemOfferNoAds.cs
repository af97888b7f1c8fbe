/// <summary>
/// The no-ads offer: owning it is the player's no-ads flag.
/// </summary>
public class StoreItemOfferNoAds : StoreItemOffer
{
    public override bool Bought
    {
        get { return SingletonMonoBehaviour<StatisticsManager>.Instance.IsNoADSEnable; }
    }

    public override void OpenShopItem()
    {
        SingletonMonoBehaviour<StatisticsManager>.Instance.IsNoADSEnable = true;
        base.OpenShopItem();
    }
}
