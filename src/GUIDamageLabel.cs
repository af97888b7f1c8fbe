/*
 * Floating text that fades in, rises by a given height over a given time, and returns itself to
 * the object pool when the move ends.
 */
using UnityEngine;

public class GUIDamageLabel : MonoBehaviour 
{
#region Inspector variables

	[SerializeField]
	private tk2dTextMesh label;

	[SerializeField]
	private GUIControl fadeControl;
	
#endregion

#region Getters

	public Transform CachedTransform
	{
		get
		{
			if(cachedTransform == null)
			{
				cachedTransform = transform;
			}
			return cachedTransform;
		}
	}

	/// <summary>
	/// Adds a Mover on first access, so enabling the label creates one if the prefab has none.
	/// </summary>
	protected Mover CurrentMover
	{
		get
		{
			if(mover == null)
			{
				mover = gameObject.AddComponent<Mover>();
			}
			return mover;
		}
	}

	public tk2dTextMesh Label
	{
		get
		{
			return label;
		}
	}

#endregion
	private Mover mover;

	private Transform cachedTransform;

	private void OnEnable()
	{
		CurrentMover.OnFinishMove += Mover_OnFinishMove;
	}

	private void OnDisable()
	{
		CurrentMover.OnFinishMove -= Mover_OnFinishMove;
	}

	public virtual void Initialize(string countString, float moveHeight, float moveTime)
	{
		// Hiding first makes every reuse from the pool fade in from invisible, even if the label
		// was left visible.
		fadeControl.HideImmediately();
		fadeControl.Show();

		var finalPoint = CachedTransform.position;
		// The label rises straight up, for example a start y of 2 with moveHeight 1.5 ends at 3.5.
		finalPoint.y += moveHeight;
		label.text = countString;

		CurrentMover.MoveTo(finalPoint, moveTime);
	}

	private void Mover_OnFinishMove (Mover mover)
	{
		ObjectPoolHelper.ReturnToPool(gameObject);
	}

}
