using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes popups from the templates the scene gives it (one per PopupType) and shows them one at a
/// time: a popup asked for while another is up waits in the queue until that one has hidden. A
/// hidden popup is destroyed. The game is paused while a popup is up. After the mini shop closes,
/// the popup that sent the player there (PreviousPopup) comes back.
/// </summary>
public class GUIPopupManager : SingletonMonoBehaviour<GUIPopupManager>
{
	[SerializeField] private List<GUIPopup> popupPrefabs = new List<GUIPopup>();

	private readonly List<GUIPopupInfo> queue = new List<GUIPopupInfo>();
	private readonly List<GUIPopup> shownPopups = new List<GUIPopup>();

	/// <summary>
	/// The popup to show again once the mini shop has closed; None for no return.
	/// </summary>
	public PopupType PreviousPopup { get; set; }

	/// <summary>
	/// The popups on the screen now, the last shown last.
	/// </summary>
	public List<GUIPopup> ShownPopups
	{
		get { return shownPopups; }
	}

	public void ShowPopup(PopupType type)
	{
		ShowPopup(type, null, null, true);
	}

	/// <summary>
	/// onFinish comes when the popup has finished showing, onCreate as soon as it is made (before it
	/// shows). A popup not queued shows at once, over any popup that is up.
	/// </summary>
	public void ShowPopup(PopupType type, Action<GUIControl> onFinish, Action<GUIPopup> onCreate, bool queued)
	{
		GUIPopup prefab = popupPrefabs.Find(p => p != null && p.TypePopup == type);
		if (prefab == null)
		{
			CustomDebug.LogWarning("no popup template for " + type);
			return;
		}

		GUIPopupInfo info = new GUIPopupInfo(prefab, onFinish, onCreate);
		if (queued && shownPopups.Count > 0)
		{
			queue.Add(info);
		}
		else
		{
			Open(info);
		}
	}

	/// <summary>
	/// Drops the waiting popups and the return to PreviousPopup, and hides the shown ones at once.
	/// </summary>
	public void ClearPopups()
	{
		queue.Clear();
		PreviousPopup = PopupType.None;
		GUIPopup[] popups = shownPopups.ToArray();
		for (int i = 0; i < popups.Length; i++)
		{
			popups[i].HideImmediately();
		}
	}

	/// <summary>
	/// Called by a popup that has finished hiding: it is destroyed and the next one shows.
	/// </summary>
	public void RemovePopup(GUIPopup popup)
	{
		if (!shownPopups.Remove(popup))
		{
			return;
		}
		Destroy(popup.gameObject);
		SingletonMonoBehaviour<GameManager>.Instance.PauseGame(false, popup);

		if (popup.TypePopup == PopupType.MiniShop && PreviousPopup != PopupType.None)
		{
			PopupType previous = PreviousPopup;
			PreviousPopup = PopupType.None;
			ShowPopup(previous, null, null, false);
		}
		else if (shownPopups.Count == 0 && queue.Count > 0)
		{
			GUIPopupInfo next = queue[0];
			queue.RemoveAt(0);
			Open(next);
		}
	}

	private void Open(GUIPopupInfo info)
	{
		GUIPopup popup = Instantiate(info.prefab, transform);
		popup.name = info.prefab.name;
		popup.gameObject.SetActive(true);
		shownPopups.Add(popup);
		SingletonMonoBehaviour<GameManager>.Instance.PauseGame(true, popup);
		if (info.onCreatePopupCallback != null)
		{
			info.onCreatePopupCallback(popup);
		}
		popup.Show(info.onFinishCallback);
	}
}
