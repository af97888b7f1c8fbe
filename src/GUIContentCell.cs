using UnityEngine;

/// <summary>
/// Base of the cells the sliding menu and popups list. A cell is visible while it is on and the
/// panel holding it is fully shown, so clicks that arrive while the panel slides are ignored.
/// </summary>
public class GUIContentCell : MonoBehaviour
{
	[SerializeField] protected GUILayouter rootLayouter;

	private GUIControl holder;

	public bool IsVisible
	{
		get { return isActiveAndEnabled && (holder == null || (holder.IsShown && !holder.IsAnimating)); }
	}

	/// <summary>
	/// Brings the cell up to date with what it shows; the base lays the cell out again.
	/// </summary>
	public virtual void Check()
	{
		rootLayouter.UpdateLayout();
	}

	/// <summary>
	/// A cell can be moved to another panel while off, so the panel holding it is found on each
	/// enable.
	/// </summary>
	protected virtual void OnEnable()
	{
		holder = GetComponentInParent<GUIControl>();
	}

	protected virtual void OnDisable()
	{
		holder = null;
	}
}
