using System;
using UnityEngine;

/// <summary>
/// A window shown over the screen, made by GUIPopupManager from the template for its TypePopup and
/// destroyed once hidden. Input is off while it shows or hides; its close button hides it.
/// </summary>
public class GUIPopup : GUIControl
{
	[SerializeField] private PopupType typePopup;
	[SerializeField] private tk2dUIItem closeButton;

	/// <summary>
	/// Raised when a popup starts to show.
	/// </summary>
	public static event Action<GUIPopup> OnShow;

	/// <summary>
	/// Raised when a popup has finished hiding.
	/// </summary>
	public static event Action<GUIPopup> OnHide;

	public PopupType TypePopup
	{
		get { return typePopup; }
	}

	protected virtual void OnEnable()
	{
		if (closeButton != null)
		{
			closeButton.OnClick += CloseButton_OnClick;
		}
	}

	protected override void OnDisable()
	{
		if (closeButton != null)
		{
			closeButton.OnClick -= CloseButton_OnClick;
		}
		base.OnDisable();
	}

	protected virtual void CloseButton_OnClick()
	{
		Hide();
	}

	public override void Show(Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
	{
		GUIManager.InputDisable(this);
		if (callInvokes && OnShow != null)
		{
			OnShow(this);
		}

		base.Show(control =>
		{
			GUIManager.InputEnable(this);
			if (onFinished != null)
			{
				onFinished(control);
			}
		}, immediately, delay, callInvokes);
	}

	public override void Hide(Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
	{
		// A second hide while hiding (a close button heard twice) waits for the first, which lets the
		// popup go once.
		if (IsHidden && IsAnimating && !immediately)
		{
			base.Hide(onFinished, false, delay, callInvokes);
			return;
		}
		GUIManager.InputDisable(this);

		base.Hide(control =>
		{
			GUIManager.InputEnable(this);
			GUIPopupManager popupManager = SingletonMonoBehaviour<GUIPopupManager>.InstanceIfExist;
			if (popupManager != null)
			{
				popupManager.RemovePopup(this);
			}
			if (callInvokes && OnHide != null)
			{
				OnHide(this);
			}
			if (onFinished != null)
			{
				onFinished(control);
			}
		}, immediately, delay, callInvokes);
	}
}
