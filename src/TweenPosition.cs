using UnityEngine;

/// <summary>
/// Moves its object's local position from one point to another.
/// </summary>
public class TweenPosition : Tweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Apply(float value)
	{
		transform.localPosition = Vector3.Lerp(from, to, value);
	}
}
