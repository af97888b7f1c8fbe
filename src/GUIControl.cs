using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A part of the GUI that is shown and hidden by playing its tweens: a show plays each tween to its
/// end state after its showDelay, a hide plays them back to their begin state, and the object is
/// active only while it is not hidden. The callback of a show or hide always comes: when its
/// tweens are done, at once for an immediate one, at once when the opposite request cuts it
/// short, and with the running one for a second request of the same kind.
/// </summary>
public class GUIControl : MonoBehaviour
{
	[Serializable]
	public class TweenData
	{
		public Tweener tween;

		public float showDelay;
	}

	[SerializeField] private List<TweenData> tweensData = new List<TweenData>();

	private bool isTargetShown;
	private bool isStateSet;
	private bool isAnimating;
	private int operation;
	private Action<GUIControl> pendingCallback;
	private Transform cachedTransform;

	public List<TweenData> TweensData
	{
		get { return tweensData; }
	}

	/// <summary>
	/// Shown or showing. Before any show or hide, a control is as the scene left it.
	/// </summary>
	public bool IsShown
	{
		get { return isStateSet ? isTargetShown : gameObject.activeSelf; }
	}

	/// <summary>
	/// Hidden or hiding.
	/// </summary>
	public bool IsHidden
	{
		get { return !IsShown; }
	}

	public bool IsAnimating
	{
		get { return isAnimating; }
	}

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

	public void Show(Action<GUIControl> onFinished = null, bool immediately = false, bool callInvokes = true)
	{
		Show(onFinished, immediately, 0f, callInvokes);
	}

	public void Hide(Action<GUIControl> onFinished, bool immediately = false, bool callInvokes = true)
	{
		Hide(onFinished, immediately, 0f, callInvokes);
	}

	public virtual void Hide()
	{
		Hide(null, false, 0f, true);
	}

	public void ShowImmediately()
	{
		Show(null, true, 0f, true);
	}

	public void HideImmediately()
	{
		Hide(null, true, 0f, true);
	}

	/// <summary>
	/// callInvokes tells a control whether to raise its own show events (popups and the sliding menu
	/// have them).
	/// </summary>
	public virtual void Show(Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
	{
		Play(true, onFinished, immediately, delay);
	}

	public virtual void Hide(Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
	{
		Play(false, onFinished, immediately, delay);
	}

	/// <summary>
	/// A control switched off in the middle of a show or hide takes its final state at once, so the
	/// callback still comes.
	/// </summary>
	protected virtual void OnDisable()
	{
		if (isAnimating)
		{
			Complete(operation);
		}
	}

	private void Play(bool show, Action<GUIControl> onFinished, bool immediately, float delay)
	{
		// A second show while showing (or hide while hiding) joins the one that runs.
		if (isAnimating && isTargetShown == show && !immediately)
		{
			pendingCallback += onFinished;
			return;
		}
		if (isAnimating)
		{
			Complete(operation);
		}

		int current = ++operation;
		isStateSet = true;
		isTargetShown = show;
		isAnimating = true;
		pendingCallback = onFinished;
		if (show)
		{
			gameObject.SetActive(true);
		}

		if (immediately || !gameObject.activeInHierarchy)
		{
			Complete(current);
			return;
		}

		int remaining = 1;
		for (int i = 0; i < tweensData.Count; i++)
		{
			if (tweensData[i] != null && tweensData[i].tween != null)
			{
				remaining++;
			}
		}
		if (remaining == 1)
		{
			if (delay > 0f)
			{
				StartCoroutine(CompleteAfter(current, delay));
			}
			else
			{
				Complete(current);
			}
			return;
		}

		// The control's own delay comes first, then each tween's show delay.
		TweenCallback tweenDone = tween =>
		{
			if (--remaining == 0)
			{
				Complete(current);
			}
		};
		for (int i = 0; i < tweensData.Count; i++)
		{
			TweenData data = tweensData[i];
			if (data != null && data.tween != null)
			{
				if (show)
				{
					data.tween.SetEndState(delay + data.showDelay, tweenDone);
				}
				else
				{
					data.tween.SetBeginState(delay, tweenDone);
				}
			}
		}
		tweenDone(null);
	}

	private IEnumerator CompleteAfter(int current, float delay)
	{
		yield return new WaitForSecondsRealtime(delay);
		Complete(current);
	}

	/// <summary>
	/// Ends the show or hide numbered current (if it still runs): its tweens take their final state,
	/// a hidden control's object goes off, then the callback comes.
	/// </summary>
	private void Complete(int current)
	{
		if (current != operation || !isAnimating)
		{
			return;
		}
		isAnimating = false;
		Action<GUIControl> callback = pendingCallback;
		pendingCallback = null;
		operation++;

		for (int i = 0; i < tweensData.Count; i++)
		{
			TweenData data = tweensData[i];
			if (data != null && data.tween != null)
			{
				if (isTargetShown)
				{
					data.tween.SetEndStateImmediately();
				}
				else
				{
					data.tween.SetBeginStateImmediately();
				}
			}
		}
		if (!isTargetShown)
		{
			gameObject.SetActive(false);
		}

		if (callback != null)
		{
			callback(this);
		}
	}
}
