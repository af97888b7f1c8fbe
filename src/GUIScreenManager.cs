using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the GUI's screens; the start screen is shown when the GUI wakes and the others are hidden.
/// </summary>
public class GUIScreenManager : SingletonMonoBehaviour<GUIScreenManager>
{
	[SerializeField] private List<GUIScreen> screens = new List<GUIScreen>();
	[SerializeField] private ScreenType startScreen = ScreenType.Game;

	public GUIScreen ActiveScreen { get; private set; }

	protected override void Awake()
	{
		base.Awake();
		for (int i = 0; i < screens.Count; i++)
		{
			if (screens[i].Type == startScreen && ActiveScreen == null)
			{
				ActiveScreen = screens[i];
				screens[i].ShowImmediately();
			}
			else
			{
				screens[i].HideImmediately();
			}
		}
	}
}
