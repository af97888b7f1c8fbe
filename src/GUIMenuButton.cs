using System;
using UnityEngine;

/// <summary>
/// A button of the bottom menu: locked (its lock shown, no clicks) until made active, tinted while
/// its panel is open, and marked with a badge when its panel has something new.
/// </summary>
public class GUIMenuButton : MonoBehaviour
{
	[SerializeField] private tk2dUIItem button;
	[SerializeField] private GameObject lockObject;
	[SerializeField] private tk2dBaseSprite selectSprite;
	[SerializeField] private GameObject badge;

	private bool isActive = true;

	public event Action OnClick;

	/// <summary>
	/// Whether the button takes clicks (the tutorials leave only the button they point at).
	/// </summary>
	public bool ButtonEnabled
	{
		get { return button.enabled; }
		set { button.enabled = value; }
	}

	public void SetButtonActive(bool active)
	{
		isActive = active;
		lockObject.SetObjectActive(!active);
		button.enabled = active;
	}

	public void Select(Color color)
	{
		selectSprite.color = color;
		selectSprite.gameObject.SetObjectActive(true);
	}

	public void Unselect()
	{
		selectSprite.gameObject.SetObjectActive(false);
	}

	public void ShowBadge()
	{
		badge.SetObjectActive(true);
	}

	public void HideBadge()
	{
		badge.SetObjectActive(false);
	}

	private void OnEnable()
	{
		button.OnClick += Button_OnClick;
	}

	private void OnDisable()
	{
		button.OnClick -= Button_OnClick;
	}

	private void Button_OnClick()
	{
		if (isActive && OnClick != null)
		{
			OnClick();
		}
	}
}
