/*
 * A GUIControl screen that blocks input through GUIManager while it shows or hides, and that
 * tracks whether it is open. Show and Hide both disable input and wrap the caller's callback. The
 * wrapper re-enables input and updates isOpen before the callback runs.
 */
using System;
using UnityEngine;

public class GUIScreen : GUIControl
{
    [SerializeField] private ScreenType type;

    #region other_public


    public ScreenType Type
    {
        get
        {
            return type;
        }
    }

    /// <summary>
    /// Becomes true only when a show completes; cleared when a hide completes or CloseAnimationEnd
    /// runs.
    /// </summary>
    bool isOpen = false;
    public bool IsOpen
    {
        get
        {
            return isOpen;
        }
    }


    public override void Show(Action<GUIControl> onFinished, bool immediately, float delay = 0, bool callInvokes = true)
    {
        GUIManager.InputDisable(this);

        Action<GUIControl> onFinished_ = delegate (GUIControl c)
        {
            GUIManager.InputEnable(this);
            isOpen = true;

            if (onFinished != null)
                onFinished.Invoke(c);
        };

        base.Show(onFinished_, immediately, delay, callInvokes);
    }


    public override void Hide(Action<GUIControl> onFinished, bool immediately, float delay = 0, bool callInvokes = true)
    {
        GUIManager.InputDisable(this);

        Action<GUIControl> onFinished_ = delegate (GUIControl c)
        {
            GUIManager.InputEnable(this);
            isOpen = false;

            if (onFinished != null)
                onFinished.Invoke(c);
        };

        base.Hide(onFinished_, immediately, delay, callInvokes);
    }


    #region animation

    public virtual void CloseAnimationStart()
    {
    }


    /// <summary>
    /// Overrides that skip the base call leave isOpen unchanged.
    /// </summary>
    public virtual void CloseAnimationEnd()
    {
        isOpen = false;
    }


    #endregion

    #endregion
}
