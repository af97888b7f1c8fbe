/// <summary>
/// Callback delegate that takes an ITweener and returns nothing.
/// </summary>
public delegate void TweenCallback(ITweener tw);
