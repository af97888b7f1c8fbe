/// <summary>
/// None is 1 and Button is 2, on through SkipButton at 10; 0 has no name.
/// </summary>
public enum UISoundType
{
	None = 1,
	Button,
	OkButton,
	CancelButton,
	ForwardButton,
	BackButton,
	MenuButton,
	PlayButton,
	PauseButton,
	SkipButton
}
