/*
 * Swaps a sprite while the button is held: a press shows spriteSwitch and release restores the
 * sprite recorded on enable. Disabling also restores it, so the button never stays switched while
 * inactive.
 */
using UnityEngine;

public class GUISwitchButton : MonoBehaviour
{
    [SerializeField] private tk2dBaseSprite spriteButton = null;

    [SpriteName("spriteButton")]
    [SerializeField] private string spriteSwitch = null;

    /// <summary>
    /// Name of the sprite recorded on each enable, which stays empty if there was no sprite to
    /// record.
    /// </summary>
    private string defaultSprite = string.Empty;

    private tk2dUIItem cachedButton;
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
        CachedButton.OnUp += CachedButton_OnUp;

        // Unity's bool conversion also treats a destroyed sprite component as missing.
        if (spriteButton)
        {
            if (spriteButton.CurrentSprite != null)
            {
                defaultSprite = spriteButton.CurrentSprite.name;
            }
        }
    }

    private void OnDisable()
    {
        CachedButton.OnDown -= CachedButton_OnDown;
        CachedButton.OnUp -= CachedButton_OnUp;

        // It is only restored when a default name was recorded.
        if (!string.IsNullOrEmpty(defaultSprite))
        {
            spriteButton.SetSprite(defaultSprite);
        }
    }

    private void CachedButton_OnUp()
    {
        spriteButton.SetSprite(defaultSprite);
    }

    private void CachedButton_OnDown()
    {
        spriteButton.SetSprite(spriteSwitch);
    }
}
