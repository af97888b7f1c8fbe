using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tutorial cat popup: it shows the hint of the tutorial step it is initialized with, and
/// reports taps on its screen button.
/// </summary>
public class GUITutorialCat : GUIPopup
{
	[Serializable]
	public class HintInfo
	{
		public TutorialCatType type;

		public string text;
	}

	[SerializeField] private tk2dTextMesh hintLabel;
	[SerializeField] private List<HintInfo> hints = new List<HintInfo>();
	[SerializeField] private tk2dUIItem screenButton;

	public static event Action<GUITutorialCat> OnScreenButtonClick;

	public void Initialize(TutorialCatType type)
	{
		HintInfo hint = hints.Find(h => h.type == type);
		hintLabel.text = hint != null ? hint.text : string.Empty;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		screenButton.OnClick += ScreenButton_OnClick;
	}

	protected override void OnDisable()
	{
		screenButton.OnClick -= ScreenButton_OnClick;
		base.OnDisable();
	}

	private void ScreenButton_OnClick()
	{
		if (OnScreenButtonClick != null)
		{
			OnScreenButtonClick(this);
		}
	}
}
