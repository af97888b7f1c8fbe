/// <summary>
/// Layer kinds from Background up to Splash; Background is 0.
/// </summary>
public enum LayerType
{
	Background,
	Screen,
	Popup,
	Loading,
	Switch,
	Overlay,
	Splash
}
