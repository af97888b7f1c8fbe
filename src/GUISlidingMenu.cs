using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The panel that slides up over the game screen with one of its contents (upgrades, mansion,
/// boosters, achievements). Showing a content while the panel is up swaps it in place; the panel's
/// close button or Hide slides it away. Each content's cells are refreshed when it comes up.
/// </summary>
public class GUISlidingMenu : GUIControl
{
	[Serializable]
	public class ContentInfo
	{
		public ShowedContentType type;

		public GameObject root;
	}

	[SerializeField] private List<ContentInfo> contents = new List<ContentInfo>();
	[SerializeField] private tk2dUIItem closeButton;
	[SerializeField] private tk2dBaseSprite headerSprite;
	[SerializeField] private tk2dBaseSprite backSprite;
	[SerializeField] private GUIUpgradeCell upgradeCellTemplate;
	[SerializeField] private GUIHouseUpgradeCell houseUpgradeCellTemplate;
	[SerializeField] private GUIBoosterCell boosterCellTemplate;
	[SerializeField] private GUIAchievementCell achievementCellTemplate;

	private readonly Dictionary<GUIUpgradeCell, Upgrade> upgradeCells = new Dictionary<GUIUpgradeCell, Upgrade>();

	private ShowedContentType currentShowedContentType;
	private bool isShowRequested;

	public static event Action<GUISlidingMenu, ShowedContentType> OnShow;
	public static event Action<GUISlidingMenu, ShowedContentType> OnShowFinish;
	public static event Action<GUISlidingMenu> OnHideStart;
	public static event Action<GUISlidingMenu> OnHideFinish;

	/// <summary>
	/// Raised when the player closes the panel with its own close button.
	/// </summary>
	public static event Action OnCloseSlidingMenu;

	/// <summary>
	/// The content on the panel; None while the panel is hidden.
	/// </summary>
	public ShowedContentType CurrentShowedContentType
	{
		get { return currentShowedContentType; }
	}

	public void ShowContent(ShowedContentType type)
	{
		currentShowedContentType = type;
		for (int i = 0; i < contents.Count; i++)
		{
			contents[i].root.SetObjectActive(contents[i].type == type);
		}

		if (IsShown && !IsAnimating)
		{
			RefreshCells();
			if (OnShow != null)
			{
				OnShow(this, type);
			}
			if (OnShowFinish != null)
			{
				OnShowFinish(this, type);
			}
		}
		else
		{
			Show();
		}
	}

	public void SetColorScheme(ColorScheme colorScheme)
	{
		headerSprite.color = colorScheme.headerColor;
		backSprite.color = colorScheme.backColor;
	}

	public override void Show(Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
	{
		ShowedContentType type = currentShowedContentType;
		isShowRequested = true;
		if (callInvokes && OnShow != null)
		{
			OnShow(this, type);
		}

		base.Show(control =>
		{
			if (callInvokes && OnShowFinish != null)
			{
				OnShowFinish(this, type);
			}
			if (onFinished != null)
			{
				onFinished(control);
			}
		}, immediately, delay, callInvokes);
		RefreshCells();
	}

	public override void Hide(Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
	{
		isShowRequested = false;
		if (callInvokes && OnHideStart != null)
		{
			OnHideStart(this);
		}

		base.Hide(control =>
		{
			// A show that cuts the slide away short keeps its content and takes the panel back.
			if (!isShowRequested)
			{
				currentShowedContentType = ShowedContentType.None;
				for (int i = 0; i < contents.Count; i++)
				{
					contents[i].root.SetObjectActive(false);
				}
				if (callInvokes && OnHideFinish != null)
				{
					OnHideFinish(this);
				}
			}
			if (onFinished != null)
			{
				onFinished(control);
			}
		}, immediately, delay, callInvokes);
	}

	private void OnEnable()
	{
		closeButton.OnClick += CloseButton_OnClick;
	}

	/// <summary>
	/// Makes the cells on the panel's first show: one per upgrade, mansion upgrade, shop content and
	/// achievement, under the root of its content.
	/// </summary>
	private void Start()
	{
		foreach (Upgrade upgrade in UpgradeManager.Instance.Upgrades)
		{
			CreateCell(upgradeCellTemplate, ShowedContentType.Upgrade, upgrade.UpgradeKey, cell =>
			{
				cell.Initialize(upgrade);
				upgradeCells.Add(cell, upgrade);
			});
		}
		foreach (HouseUpgrade houseUpgrade in ScriptableSingleton<HouseUpgradesList>.Instance.HouseUpgrades)
		{
			CreateCell(houseUpgradeCellTemplate, ShowedContentType.House, houseUpgrade.HouseUpgradeKey, cell => cell.Initialize(houseUpgrade));
		}
		foreach (ShopContent shopContent in ScriptableSingleton<ShopContentList>.Instance.ShopContents)
		{
			CreateCell(boosterCellTemplate, ShowedContentType.Booster, shopContent.ContentKey, cell => cell.Initialize(shopContent));
		}
		foreach (Achievement achievement in AchievementManager.Instance.Achievements)
		{
			CreateCell(achievementCellTemplate, ShowedContentType.Achievements, achievement.AchievementKey, cell => cell.Initialize(achievement));
		}
		RefreshCells();
	}

	/// <summary>
	/// The cell wakes under the panel, which is on, and is initialized before it moves to its
	/// content's root; a content the panel does not have gets no cells.
	/// </summary>
	private void CreateCell<T>(T template, ShowedContentType type, string name, Action<T> initialize) where T : GUIContentCell
	{
		ContentInfo content = contents.Find(c => c.type == type);
		if (content == null)
		{
			return;
		}
		T cell = Instantiate(template, transform);
		cell.name = name;
		initialize(cell);
		cell.transform.SetParent(content.root.transform, false);
	}

	protected override void OnDisable()
	{
		closeButton.OnClick -= CloseButton_OnClick;
		base.OnDisable();
	}

	/// <summary>
	/// Cells miss the changes made while their content was off, so the shown content's cells check
	/// their state again. The upgrade panel lists the upgrades opened so far.
	/// </summary>
	private void RefreshCells()
	{
		foreach (KeyValuePair<GUIUpgradeCell, Upgrade> pair in upgradeCells)
		{
			pair.Key.gameObject.SetObjectActive(pair.Value.IsOpen);
		}
		ContentInfo content = contents.Find(c => c.type == currentShowedContentType);
		if (content == null)
		{
			return;
		}

		GUIContentCell[] cells = content.root.GetComponentsInChildren<GUIContentCell>();
		for (int i = 0; i < cells.Length; i++)
		{
			cells[i].Check();
		}
	}

	private void CloseButton_OnClick()
	{
		if (OnCloseSlidingMenu != null)
		{
			OnCloseSlidingMenu();
		}
		Hide(null);
	}
}
