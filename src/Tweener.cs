using UnityEngine;

/// <summary>
/// Plays a value from its begin state (factor 0) to its end state (factor 1) over duration seconds of
/// real time while enabled, eased by its Method. Enabling it resumes from the current factor in the
/// current direction; at the end the Style decides: Once stops, Loop starts over, PingPong turns
/// back. SetBeginState/SetEndState play to that state and stop there whatever the Style, then call
/// back; a callback replaced by a newer request, or by an immediate state, is called at once.
/// </summary>
public abstract class Tweener : MonoBehaviour, ITweener
{
	public float duration = 1f;

	[SerializeField] private Method method;
	[SerializeField] private Style style;

	private float factor;
	private bool isReversed;
	private bool isPlayingToState;
	private float delayLeft;
	private TweenCallback callback;

	public float Factor
	{
		get { return factor; }
	}

	public bool IsReversed
	{
		get { return isReversed; }
		set { isReversed = value; }
	}

	public bool IsBeginStateSet
	{
		get { return !enabled && factor <= 0f; }
	}

	public bool IsEndStateSet
	{
		get { return !enabled && factor >= 1f; }
	}

	/// <summary>
	/// Puts the tween back at the start of its current direction: factor 0 forward, 1 reversed.
	/// </summary>
	public void ResetTween()
	{
		factor = isReversed ? 1f : 0f;
		Apply(Ease(factor));
	}

	public void SetBeginState(float delay = 0f, TweenCallback onFinished = null)
	{
		PlayToState(true, delay, onFinished);
	}

	public void SetEndState(float delay = 0f, TweenCallback onFinished = null)
	{
		PlayToState(false, delay, onFinished);
	}

	public void SetBeginStateImmediately()
	{
		SetStateImmediately(0f);
	}

	public void SetEndStateImmediately()
	{
		SetStateImmediately(1f);
	}

	/// <summary>
	/// Writes the eased value (0 at the begin state, 1 at the end state) to what the tween drives.
	/// </summary>
	protected abstract void Apply(float value);

	private void PlayToState(bool toBegin, float delay, TweenCallback onFinished)
	{
		Finish();
		callback = onFinished;
		isReversed = toBegin;
		isPlayingToState = true;
		delayLeft = delay;

		// An inactive object gets no updates, so it takes the state at once.
		if (!gameObject.activeInHierarchy)
		{
			SetStateImmediately(toBegin ? 0f : 1f);
			return;
		}
		enabled = true;
	}

	private void SetStateImmediately(float state)
	{
		enabled = false;
		delayLeft = 0f;
		isPlayingToState = false;
		factor = state;
		isReversed = state >= 1f;
		Apply(Ease(factor));
		Finish();
	}

	private void Update()
	{
		float deltaTime = Time.unscaledDeltaTime;
		if (delayLeft > 0f)
		{
			delayLeft -= deltaTime;
			return;
		}

		float step = duration > 0f ? deltaTime / duration : 1f;
		factor = Mathf.Clamp01(factor + (isReversed ? -step : step));
		Apply(Ease(factor));
		if (isReversed ? factor > 0f : factor < 1f)
		{
			return;
		}

		if (isPlayingToState || style == Style.Once)
		{
			isPlayingToState = false;
			enabled = false;
			Finish();
		}
		else if (style == Style.Loop)
		{
			factor = isReversed ? 1f : 0f;
		}
		else
		{
			isReversed = !isReversed;
		}
	}

	private void Finish()
	{
		TweenCallback finished = callback;
		callback = null;
		if (finished != null)
		{
			finished(this);
		}
	}

	private float Ease(float t)
	{
		switch (method)
		{
			case Method.EaseIn:
				return t * t;
			case Method.EaseOut:
				return 1f - (1f - t) * (1f - t);
			case Method.EaseInOut:
				return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			default:
				return t;
		}
	}
}
