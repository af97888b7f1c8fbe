/*
 * Plays the lock tween toward its end state when the button is pressed, and snaps it back to its
 * begin state when that finishes. Enabling or disabling also resets the tween to its begin state.
 */
using UnityEngine;

public class GUILockButton : MonoBehaviour
{
    [SerializeField] private TweenPosition lockTween = null;

    private tk2dUIItem cachedButton;
    /// <summary>
    /// Lazily fetches the tk2dUIItem on this GameObject the first time it is used.
    /// </summary>
    private tk2dUIItem CachedButton
    {
        get
        {
            if (cachedButton == null)
            {
                cachedButton = GetComponent<tk2dUIItem>();
            }
            return cachedButton;
        }
    }

    private void OnEnable()
    {
        CachedButton.OnDown += CachedButton_OnDown;
        // The reset on enable means every showing starts from the begin state.
        lockTween.SetBeginStateImmediately();
    }

    private void OnDisable()
    {
        CachedButton.OnDown -= CachedButton_OnDown;
        lockTween.SetBeginStateImmediately();
    }

    private void CachedButton_OnDown()
    {
        // A press while the tween is away from its begin state is ignored, so the tween is not
        // restarted partway.
        if (lockTween.IsBeginStateSet)
        {
            // The completion callback returns the tween to its start, ready for the next press.
            lockTween.SetEndState(0, (call) => lockTween.SetBeginStateImmediately());
        }
    }
}
