using System;
using UnityEngine;

/// <summary>
/// A timer bar: from the fill it is given it fills up over duration seconds (scaled game time, or
/// real time when IsIgnoreTimeScale) and reports when it is full.
/// </summary>
public class ProgressBar : MonoBehaviour
{
	[SerializeField] private tk2dProgressBar bar;
	[SerializeField] private float duration = 1f;

	private bool isRunning;

	public static event Action OnProgressBarEnded;

	public bool IsIgnoreTimeScale { get; set; }

	/// <summary>
	/// Sets the fill; the bar goes on filling unless stopped.
	/// </summary>
	public void SetFillAmount(float fillAmount, bool isStopped)
	{
		bar.fillAmount = fillAmount;
		isRunning = !isStopped;
	}

	private void Update()
	{
		if (!isRunning)
		{
			return;
		}

		float deltaTime = IsIgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		bar.fillAmount += duration > 0f ? deltaTime / duration : 1f;
		if (bar.fillAmount >= 1f)
		{
			isRunning = false;
			if (OnProgressBarEnded != null)
			{
				OnProgressBarEnded();
			}
		}
	}
}
