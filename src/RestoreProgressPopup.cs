/*
 * Lets the player restore saved progress through two GUIProgressSetter controls, refreshing both
 * whenever either reports a save. On enable it also asks for the Google Drive app-folder
 * permission when a signed-in user lacks it. After a grant it loads the saved game and refreshes
 * the iCloud control once the load succeeds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RestoreProgressPopup : GUIPopup
{
	[SerializeField] private GUIProgressSetter settings;
	[SerializeField] private GUIProgressSetter iCloud;

	public static event Action OnProgressRestored;

	private bool IsInitialized
	{
		// Both setters must be assigned; event subscriptions and refreshes are skipped otherwise.
		get { return settings != null && iCloud != null; }
	}

	protected override void OnEnable()
	{
		base.OnEnable();

		if (IsInitialized)
		{
			settings.OnSaveProgress += Settings_OnSaveProgress;
			iCloud.OnSaveProgress += ICloud_OnSaveProgress;
		}

		CheckGooglePermission();
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		if (IsInitialized)
		{
			settings.OnSaveProgress -= Settings_OnSaveProgress;
			iCloud.OnSaveProgress -= ICloud_OnSaveProgress;
		}
	}

	private void Refresh()
	{
		if (IsInitialized)
		{
			settings.Refresh();
			iCloud.Refresh();
		}
	}
	
	private void CheckGooglePermission()
	{
		if (LLSocialGPGS.Instance.localUser.authenticated &&
		    !LLSocialGPGS.Instance.HasPermission(LLGooglePermission.DriveAppFolder))
		{
			LLSocialGPGS.Instance.RequestPermission(LLGooglePermission.DriveAppFolder,
				delegate(bool successful)
				{
					if (successful)
					{
						CustomDebug.Log("Permission DriveAppFolder reserved");

						// Subscribed just before the load starts; the handler removes itself, so
						// each granted request produces at most one refresh.
						LLSavedGamesGPGS.OnProgressLoad += LLSavedGamesGPGS_OnProgressLoad;
						LLSavedGamesGPGS.LoadGameProgress();
					}
					else
					{
						CustomDebug.LogError("Error on request DriveAppFolder permission");

						// A refused permission clears all popups instead of leaving this one open.
						GUIPopupManager.Instance.ClearPopups();
					}
				});
		}
	}

	private void ICloud_OnSaveProgress()
	{
		Refresh();
		var coins = StatisticsManager.Instance.Coins;
		StatisticsManager.Instance.Coins = coins;
		// Raised after both setters are refreshed and the coin count has been written back through
		// the Coins setter.
		if (OnProgressRestored != null)
			OnProgressRestored();
	}

	private void Settings_OnSaveProgress()
	{
		Refresh();
	}

	protected override void CloseButton_OnClick()
	{
		base.CloseButton_OnClick();

		// Closing reopens the settings popup, from which this popup is opened.
		GUIManager.ShowPopup(PopupType.Settings);
	}

	private void LLSavedGamesGPGS_OnProgressLoad(bool success)
	{
		LLSavedGamesGPGS.OnProgressLoad -= LLSavedGamesGPGS_OnProgressLoad;

		if (success && IsInitialized)
		{
			iCloud.Refresh();
		}
	}
}
