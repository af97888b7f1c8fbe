/// <summary>
/// Popup kinds, with None as 0 for an unset field; the rest take numbers in declaration order, so
/// inserting an entry renumbers every later one.
/// </summary>
public enum PopupType
{
	None,
	Rate,
	Settings,
	RestoreProgress,
	Invite,
	Message,
	Reward,
	Subscribe,
	MiniShop,
	Social,
	AdditionalBossTime,
	WatchVideo,
	Cat,
	FreeGems,
	BossResult,
	BossReward,
	BeforeBossProposal,
	BeforeBossDoubleProposal,
	AutoRenewableSubscriptionFoolish,
	AutoRenewableSubscription,
	AutoRenewableSubscriptionReward,
	AutoRenewableSubscriptionFoolishStart,
	Prestige,
	GiftChestInfo,
	LikesComments,
	SettingsAndroid
}
