using UnityEngine;

/// <summary>
/// The health bar over a dancer or boss: its fill and label show the health left, and it is shown
/// and hidden through its control.
/// </summary>
public class GUIHealthBar : MonoBehaviour
{
	[SerializeField] protected GUIControl showControl;
	[SerializeField] protected tk2dProgressBar healthBar;
	[SerializeField] protected tk2dTextMesh healthLabel;

	/// <summary>
	/// The share of the time left below which the boss bar asks for boosters.
	/// </summary>
	[SerializeField] protected float timePercentForBoosterShine = 0.3f;

	private float healthPercent = 1f;
	private Transform cachedTransform;

	public Transform CachedTransform
	{
		get
		{
			if (cachedTransform == null)
			{
				cachedTransform = transform;
			}
			return cachedTransform;
		}
	}

	/// <summary>
	/// Half or more of the health is gone.
	/// </summary>
	public bool IsHalfLifeSpent
	{
		get { return healthPercent <= 0.5f; }
	}

	public void SetHealthValue(float percent, float health)
	{
		healthPercent = percent;
		healthBar.fillAmount = percent;
		healthLabel.text = health.GetShortNumber(roundMagnitude: true);
	}

	public void Show(bool immediately)
	{
		showControl.Show(null, immediately, true);
	}

	public void Hide(bool immediately)
	{
		showControl.Hide(null, immediately, true);
	}
}
