/// <summary>
/// Show and hide steps for the upgrade and money fingers; None is 0.
/// </summary>
public enum CharacterUpgradeStep
{
	None,
	ShowUpgradeFinger,
	HideUpgradeFinger,
	ShowMoneyFinger,
	HideMoneyFinger
}
