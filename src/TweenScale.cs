using UnityEngine;

/// <summary>
/// Scales its object from one local scale to another.
/// </summary>
public class TweenScale : Tweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Apply(float value)
	{
		transform.localScale = Vector3.Lerp(from, to, value);
	}
}
