using System;
using UnityEngine;

/// <summary>
/// Confirms the prestige reset: shows the prestige a reset pays now; the reset button has
/// HouseManager reset the progress and closes the popup.
/// </summary>
public class PrestigePopup : GUIPopup
{
	/// <summary>
	/// Raised when the player confirms the reset, before the progress is reset.
	/// </summary>
	public static event Action OnResetButtonClick;

	[SerializeField] private tk2dUIItem resetButton;
	[SerializeField] private tk2dTextMesh prestigeLabel;

	protected override void OnEnable()
	{
		base.OnEnable();
		resetButton.OnClick += ResetButton_OnClick;
		prestigeLabel.text = "+" + HouseManager.Instance.ProgressResetPrestige;
	}

	protected override void OnDisable()
	{
		resetButton.OnClick -= ResetButton_OnClick;
		base.OnDisable();
	}

	private void ResetButton_OnClick()
	{
		if (OnResetButtonClick != null)
		{
			OnResetButtonClick();
		}
		HouseManager.Instance.ResetProgress();
		Hide();
	}
}
