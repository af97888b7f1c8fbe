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

	/// <summary>
	/// The first subscription offer, shown once to a player back on the game screen after the
	/// tutorials, while no subscription is active; isForced shows it again even once seen.
	/// </summary>
	public void ShowFirstFoolishPopup(bool isForced)
	{
		if ((isForced || !SingletonMonoBehaviour<StatisticsManager>.Instance.IsFirstSubscribeShown)
			&& SingletonMonoBehaviour<TutorialManager>.Instance.IsTutorialSequencePass
			&& !SingletonMonoBehaviour<SubscriptionManager>.Instance.IsSubscriptionActive)
		{
			GUIManager.ShowPopup(PopupType.AutoRenewableSubscriptionFoolishStart);
		}
	}
}
