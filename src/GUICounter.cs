/*
 * Base for HUD counters, holding the icon, text and show/hide controls that subclasses drive, with
 * virtual OnEnable and OnDisable for subclass subscriptions.
 */
using UnityEngine;

public abstract class GUICounter : MonoBehaviour
{
#region Inspector variables

	[SerializeField]
	protected tk2dSprite	iconSprite;
	
	[SerializeField]
	protected tk2dTextMesh	counter;

	[SerializeField]
	protected GUIControl	control;

	[SerializeField]
	protected GUIControl	positionControl;
	
#endregion

	public abstract void	AddCount(int count);

    protected virtual void OnEnable() { }
    protected virtual void OnDisable() { }
}
