using UnityEngine;

/// <summary>
/// A bar beside the tk2d sprites: the fill sprite's width follows fillAmount (0 to 1) of the width
/// it had in the scene.
/// </summary>
public class tk2dProgressBar : MonoBehaviour
{
	[SerializeField] private tk2dSlicedSprite fillSprite;
	[SerializeField] private float fill = 1f;

	private float fullWidth = -1f;

	public float fillAmount
	{
		get { return fill; }
		set
		{
			if (fullWidth < 0f)
			{
				fullWidth = fillSprite.dimensions.x;
			}
			fill = Mathf.Clamp01(value);
			fillSprite.dimensions = new Vector2(fullWidth * fill, fillSprite.dimensions.y);
		}
	}
}
