/*
 * Settings popup that toggles sound, music and vibration and routes to progress restore, purchase
 * restore and the terms page. Each toggle flips its setting, then rebuilds its label and sprite
 * from the new state using the shared spriteOn and spriteOff names, which also mark the restore
 * buttons as on or off. Show refreshes the three toggles and enables both restore buttons only
 * after the tutorial sequence is passed and while no level house is active. Start hides the terms
 * button and collapses the listed layout cells when the privacy button is not available.
 */
using System;
using UnityEngine;

public class SettingsPopup : GUIPopup
{
	[SerializeField] private tk2dUIItem buttonClose;
	[SerializeField] private tk2dUIItem buttonMusic;
	[SerializeField] private tk2dUIItem buttonSound;
	[SerializeField] private tk2dUIItem buttonRestoreProgress;
	[SerializeField] private tk2dUIItem buttonRestorePurchases;
	[SerializeField] private tk2dUIItem buttonVibration;
	[SerializeField] private tk2dUIItem buttonTermsAndPrivacy;

	/// <summary>
	/// Set to size zero in Start when the terms button is hidden.
	/// </summary>
	[SerializeField] GUILayoutCell[] cellsToShrinkForNonEEALocation;

	[SerializeField] private tk2dBaseSprite soundButtonSprite;
	[SerializeField] private tk2dBaseSprite soundMusicSprite;
	[SerializeField] private tk2dBaseSprite vibrationsSprite; 
	[SerializeField] private tk2dBaseSprite restoreProgressSprite;
	[SerializeField] private tk2dBaseSprite restoreProgressPurchases;


	/// <summary>
	/// The same two sprite names serve every toggle sprite and both restore sprites.
	/// </summary>
	[SpriteName("soundMusicSprite")]
	[SerializeField] private string spriteOff;
	[SpriteName("soundMusicSprite")]
	[SerializeField] private string spriteOn;

	[SerializeField] private tk2dTextMesh labelSound;
	[SerializeField] private tk2dTextMesh labelMusic;
	[SerializeField] private tk2dTextMesh labelVibrations;

	protected override void OnEnable()
	{
		base.OnEnable();

		buttonMusic.OnClick += ButtonMusic_OnClick;
		buttonSound.OnClick += ButtonSound_OnClick;
		buttonClose.OnClick += ButtonClose_OnClick;
		buttonVibration.OnClick += ButtonVibration_OnClick;
		buttonRestoreProgress.OnClick += ButtonRestoreProgress_OnClick;
		buttonRestorePurchases.OnClick += ButtonRestorePurchases_OnClick;
		buttonTermsAndPrivacy.OnClick += ButtonTermsAndPrivacy_OnClick;
	}

	protected override void OnDisable()
	{
		buttonMusic.OnClick -= ButtonMusic_OnClick;
		buttonSound.OnClick -= ButtonSound_OnClick;
		buttonClose.OnClick -= ButtonClose_OnClick;
		buttonVibration.OnClick -= ButtonVibration_OnClick;
		buttonRestoreProgress.OnClick -= ButtonRestoreProgress_OnClick;
		buttonRestorePurchases.OnClick -= ButtonRestorePurchases_OnClick;
		buttonTermsAndPrivacy.OnClick -= ButtonTermsAndPrivacy_OnClick;
		base.OnDisable();
	}

	void Start()
	{
		if (!LLPrivacyManager.Instance.IsPrivacyButtonAvailable)
		{
			buttonTermsAndPrivacy.gameObject.SetActive(false);

			for (int i = 0; i < cellsToShrinkForNonEEALocation.Length; i++)
			{
				cellsToShrinkForNonEEALocation[i].SizeValue = 0;
			}
		}
	}

	public override void Show(Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
	{
		CheckSound();
		CheckMusic();
		CheckVibrations();
		
		if (TutorialManager.Instance.IsTutorialSequencePass)
		{
			// True when no level house is set or the set one is inactive; while a level house is
			// active both restores are blocked.
			if (LevelsManager.Instance.CurrentLevelHouse == null ||
			   (LevelsManager.Instance.CurrentLevelHouse != null && !LevelsManager.Instance.CurrentLevelHouse.gameObject.activeSelf))
			{
				buttonRestoreProgress.enabled = true;
				buttonRestorePurchases.enabled = true;
				restoreProgressSprite.SetSprite(spriteOn);
				restoreProgressPurchases.SetSprite(spriteOn);
			}
			else
			{
				buttonRestoreProgress.enabled = false;
				buttonRestorePurchases.enabled = false;
				restoreProgressSprite.SetSprite(spriteOff);
				restoreProgressPurchases.SetSprite(spriteOff);
			}
		}
		else
		{
			// Before the tutorial sequence is passed, both restore buttons are disabled and show
			// the off sprite.
			buttonRestoreProgress.enabled = false;
			buttonRestorePurchases.enabled = false;
			restoreProgressSprite.SetSprite(spriteOff);
			restoreProgressPurchases.SetSprite(spriteOff);
		}

		base.Show(onFinished, immediately, delay, callInvokes);
	}

	void CheckSound()
	{
		// The label is the button text followed directly by the localized on/off word; no
		// separator is added here.
		labelSound.text = LocalisationManager.Instance.GetTextByKey("ui.sound.button") +
						  LocalisationManager.Instance.GetTextByKey(AudioManager.Instance.IsSoundsEnabled ? "ui.label.on" : "ui.label.off");
		soundButtonSprite.SetSprite(GetButtonSpriteName(AudioManager.Instance.IsSoundsEnabled));
	}

	void CheckMusic()
	{
		labelMusic.text = LocalisationManager.Instance.GetTextByKey("ui.music.button") +
						  LocalisationManager.Instance.GetTextByKey(AudioManager.Instance.IsMusicEnabled ? "ui.label.on" : "ui.label.off");
		soundMusicSprite.SetSprite(GetButtonSpriteName(AudioManager.Instance.IsMusicEnabled));
	}

	void CheckVibrations()
	{
		labelVibrations.text = LocalisationManager.Instance.GetTextByKey("ui.vibration.button") +
							   LocalisationManager.Instance.GetTextByKey(LLVibrationManager.IsVibrationEnabled ? "ui.label.on" : "ui.label.off");
		vibrationsSprite.SetSprite(GetButtonSpriteName(LLVibrationManager.IsVibrationEnabled));
	}

	string GetButtonSpriteName(bool isOn)
	{
		// Shared by the three toggle refreshes, so all toggles use the same on/off art.
		return isOn ? spriteOn : spriteOff;
	}

	void ShowMessagePopup(MessagePopup.MessageType popupType)
	{
		// Hides this popup, shows the message, then requests the settings popup again behind the
		// message.
		Hide();

		GUIManager.ShowMessagePopup(popupType);
		GUIManager.ShowPopup(PopupType.Settings);
	}

	#region Handle Click

	void ButtonSound_OnClick()
	{
		if (AudioManager.Instance.IsSoundsEnabled)
		{
			AudioManager.Instance.DisableSounds();
		}
		else
		{
			AudioManager.Instance.EnableSounds();
		}

		// Refreshes from the state after the toggle, not the value before the click.
		CheckSound();
	}

	void ButtonMusic_OnClick()
	{
		if (AudioManager.Instance.IsMusicEnabled)
		{
			AudioManager.Instance.DisableMusic();
		}
		else
		{
			AudioManager.Instance.EnableMusic();
		}

		CheckMusic();
	}

	void ButtonClose_OnClick()
	{
		Hide();
	}

	void ButtonRestoreProgress_OnClick()
	{
		// Hidden before the connection check, so when offline only the no-internet message is
		// shown and settings is not requested again, unlike ShowMessagePopup.
		Hide();
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			GUIManager.ShowMessagePopup(MessagePopup.MessageType.NoInternet);
		}
		else
		{
			GUIManager.ShowPopup(PopupType.RestoreProgress);
		}
	}

	void ButtonRestorePurchases_OnClick()
	{
		Hide();
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			GUIManager.ShowMessagePopup(MessagePopup.MessageType.NoInternet);
			return;
		}

		ShopManager.Instance.RestoreStorePurchases(result =>
		{
		});
	}

	void ButtonVibration_OnClick()
	{
		// Flips the static flag directly; sound and music instead go through explicit enable and
		// disable calls.
		LLVibrationManager.IsVibrationEnabled = !LLVibrationManager.IsVibrationEnabled;

		CheckVibrations();
	}

	void ButtonTermsAndPrivacy_OnClick()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			ShowMessagePopup(MessagePopup.MessageType.NoInternet);
		}
		else
		{
			GUIManager.ShowLoadingScreen();
			// The loading screen stays shown and input on this popup disabled until the URI
			// callback runs; both are undone before the result is checked.
			GUIManager.InputDisable(this);
			LLPrivacyManager.Instance.GetTermsAndPolicyURI((isSuccess, termsUrl) =>
			{
				GUIManager.HideLoadingScreen();
				GUIManager.InputEnable(this);
				if (isSuccess)
				{
					Application.OpenURL(termsUrl);
				}
				else
				{
					ShowMessagePopup(MessagePopup.MessageType.RequestError);
				}
			});
		}

		// Sent in both branches, including offline, and before the URI request completes.
		StatisticsManager.Instance.SendAnalytics("settings_popup_terms_of_use_click");
	}
	#endregion
}
