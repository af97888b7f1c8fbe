using System;
using UnityEngine;

/// <summary>
/// Asks the player to follow the game's page; the follow button goes through SubscribeManager and
/// tells the result to OnSubscribe.
/// </summary>
public class SubscribePopup : GUIPopup
{
    public static event Action<bool> OnSubscribe;

    [SerializeField]
    private tk2dUIItem subscribeButton;

    protected override void OnEnable()
    {
        base.OnEnable();
        subscribeButton.OnClick += SubscribeButton_OnClick;
    }

    protected override void OnDisable()
    {
        subscribeButton.OnClick -= SubscribeButton_OnClick;
        base.OnDisable();
    }

    private void SubscribeButton_OnClick()
    {
        SingletonMonoBehaviour<SubscribeManager>.Instance.Subscribe(result =>
        {
            if (OnSubscribe != null)
            {
                OnSubscribe(result);
            }
            Hide();
        });
    }
}
