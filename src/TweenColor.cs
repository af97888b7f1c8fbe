using UnityEngine;

/// <summary>
/// Fades the colour of every ITweenColor on its object (sprites and text meshes) from one colour to
/// another.
/// </summary>
public class TweenColor : Tweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void Apply(float value)
	{
		Color color = Color.Lerp(from, to, value);
		ITweenColor[] targets = GetComponents<ITweenColor>();
		for (int i = 0; i < targets.Length; i++)
		{
			targets[i].Color = color;
		}
	}
}
