/// <summary>
/// House tutorial finger steps, each show followed by its hide; None is 0.
/// </summary>
public enum HouseTutorialStep
{
	None,
	ShowHomeButtonFinger,
	HideHomeButtonFinger,
	ShowResetFinger,
	HideResetFinger,
	ShowUpgradeFinger,
	HideUpgradeFinger
}
