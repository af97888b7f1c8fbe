/*
 * Booster button whose enable, disable and click overrides defer to the base class, with an empty
 * Initialize.
 */
using UnityEngine;

public class GUIAutotapButton : GUIBoosterButton
{
    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    public override void Initialize()
    {
    }

    protected override void ClickButton()
    {
        base.ClickButton();
    }
}
