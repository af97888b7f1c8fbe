/*
 * Bundles a popup prefab with optional callbacks for creation and finish; both default to null
 * when not given.
 */
using System;

public class GUIPopupInfo 
{
	public GUIPopup    prefab;

	public Action<GUIControl>   onFinishCallback;

	public Action<GUIPopup>     onCreatePopupCallback;

	public GUIPopupInfo(GUIPopup prefab, Action<GUIControl> onFinishCallback = null, Action<GUIPopup> onCreatePopupCallback = null)
	{
		this.prefab = prefab;
		this.onFinishCallback = onFinishCallback;
		this.onCreatePopupCallback = onCreatePopupCallback;
	}
}
