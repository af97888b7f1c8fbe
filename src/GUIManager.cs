using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The GUI root: the way in to popups, the input lock and the loading screen. Input is off while
/// any owner holds the lock; each owner's InputDisable calls are counted and undone by as many
/// InputEnable calls.
/// </summary>
public class GUIManager : SingletonMonoBehaviour<GUIManager>
{
	[SerializeField] private GameObject loadingScreen;

	private readonly Dictionary<object, int> inputLocks = new Dictionary<object, int>();
	private tk2dCamera guiCamera;

	/// <summary>
	/// The camera the GUI is drawn with: the one the GUI root sits on.
	/// </summary>
	public static tk2dCamera GUICamera
	{
		get
		{
			GUIManager manager = Instance;
			if (manager.guiCamera == null)
			{
				manager.guiCamera = manager.GetComponentInParent<tk2dCamera>();
			}
			return manager.guiCamera;
		}
	}

	/// <summary>
	/// GUI units per screen pixel.
	/// </summary>
	public static float GUIScale
	{
		get
		{
			tk2dCamera camera = GUICamera;
			return camera != null ? camera.ScreenCamera.orthographicSize * 2f / Screen.height : 1f;
		}
	}

	public static void ShowPopup(PopupType type, Action<GUIControl> onFinish = null, Action<GUIPopup> onCreate = null, bool queued = true)
	{
		SingletonMonoBehaviour<GUIPopupManager>.Instance.ShowPopup(type, onFinish, onCreate, queued);
	}

	public static void ShowMessagePopup(MessagePopup.MessageType type)
	{
		ShowPopup(PopupType.Message, null, popup =>
		{
			MessagePopup messagePopup = popup as MessagePopup;
			if (messagePopup != null)
			{
				messagePopup.Initialize(type);
			}
		});
	}

	public static void ClearPopups()
	{
		SingletonMonoBehaviour<GUIPopupManager>.Instance.ClearPopups();
	}

	public static void InputDisable(object owner)
	{
		GUIManager manager = Instance;
		int count;
		manager.inputLocks.TryGetValue(owner, out count);
		manager.inputLocks[owner] = count + 1;
		manager.ApplyInputState();
	}

	public static void InputEnable(object owner)
	{
		GUIManager manager = Instance;
		int count;
		if (manager.inputLocks.TryGetValue(owner, out count))
		{
			if (count > 1)
			{
				manager.inputLocks[owner] = count - 1;
			}
			else
			{
				manager.inputLocks.Remove(owner);
			}
		}
		manager.ApplyInputState();
	}

	/// <summary>
	/// Drops every owner's lock.
	/// </summary>
	public void InputForceEnable()
	{
		inputLocks.Clear();
		ApplyInputState();
	}

	public static void ShowLoadingScreen()
	{
		Instance.loadingScreen.SetActive(true);
	}

	public static void HideLoadingScreen()
	{
		Instance.loadingScreen.SetActive(false);
	}

	protected override void Awake()
	{
		base.Awake();
		loadingScreen.SetActive(false);
	}

	private void ApplyInputState()
	{
		tk2dUIManager uiManager = tk2dUIManager.Instance;
		if (uiManager != null)
		{
			uiManager.InputEnabled = inputLocks.Count == 0;
		}
	}
}
