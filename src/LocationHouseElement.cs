/*
 * Shows one house upgrade element at the level saved under "house_element_" plus its key. For each
 * part with a sprite or spine animation and names per level, it picks the name for that level,
 * clamped to the part's last defined level, and schedules the display, hiding the part where that
 * name is empty. Start applies the saved level with no effects and no delay. An OnUpgrade event
 * for the same key reapplies it with effects and a half-second delay. Effects spawn only where a
 * part's name changed from the previous level, and leftovers are destroyed when the object is
 * enabled again.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocationHouseElement : MonoBehaviour
{
    [SerializeField, Enum(typeof(HouseUpgradeKeys))]
    private string houseUpgradeKey;
    [SerializeField]
    private ElementPart[] parts;

    /// <summary>
    /// Upgrade effect instances spawned by Init. They are destroyed in OnEnable, so leftovers from
    /// before a disable do not pile up.
    /// </summary>
    private List<GameObject> effects = new List<GameObject>();

    /// <summary>
    /// Holds the clamped level of the last part processed, because each part overwrites it.
    /// </summary>
    private int currentUpgradeLevel = 0;

    private void Start()
    {
        Init();
    }

    private void OnEnable()
    {
        HouseUpgrade.OnUpgrade += HouseUpgrade_OnUpgrade;
        for (int i = 0; i < effects.Count; i++)
        {
            Destroy(effects[i]);
        }
        effects.Clear();
    }

    private void OnDisable()
    {
        HouseUpgrade.OnUpgrade -= HouseUpgrade_OnUpgrade;
    }

    private void Init(bool isNeedEffects = false, float delay = 0f)
    {
        var level = CustomPlayerPrefs.GetInt("house_element_" + houseUpgradeKey, 0);

        for (int j = 0; j < parts.Length; j++)
        {
            var currentPart = parts[j];

            // A part counts only if its renderer is set and it lists at least one name; otherwise
            // it is left untouched.
            var hasSprites = currentPart.sprite != null && currentPart.spriteNamesPerLevel.Length > 0;
            var hassSpines = currentPart.animation != null && currentPart.animationNamesPerLevel.Length > 0;

            if (hasSprites || hassSpines)
            {
                // When both a sprite and an animation are set, the sprite is used, because the
                // part counts as animated only when it has no sprite.
                var isAnimatedPart = currentPart.sprite == null;
                var namesPerLevel = isAnimatedPart ? currentPart.animationNamesPerLevel : currentPart.spriteNamesPerLevel;

                // Clamping lets a part list fewer levels than the house has: with 3 names and
                // saved level 5 the part uses index 2, and a negative level uses index 0.
                currentUpgradeLevel = Mathf.Clamp(level, 0, namesPerLevel.Length - 1);

                // An empty name marks a level at which this part is hidden.
                var isElementPartAvailableOnCurrentUpgradeLevel = namesPerLevel[currentUpgradeLevel] != string.Empty;

                if (isElementPartAvailableOnCurrentUpgradeLevel)
                {
                    var isNeedShowEffect = isNeedEffects;
                    // An effect shows only on an upgrade call, above level 0, and only where the
                    // name differs from the previous level. Names [a, a, b] give an effect at
                    // level 2 but not at level 1.
                    isNeedShowEffect &= currentUpgradeLevel > 0 && namesPerLevel[currentUpgradeLevel - 1] != namesPerLevel[currentUpgradeLevel];

                    if (isNeedShowEffect && currentPart.fxUpgradePrefab != null && currentPart.fxUpgradeTransform != null)
                    {
                        var effect = Instantiate(currentPart.fxUpgradePrefab);
                        // Setting parent keeps the world position, so the local position is zeroed
                        // afterwards to put the effect on its anchor.
                        effect.transform.parent = currentPart.fxUpgradeTransform;
                        effect.transform.transform.localPosition = Vector3.zero;
                        effects.Add(effect);
                    }
                }

                // The visual swap waits for the delay (0.5 s after an upgrade) so the effect
                // starts before the new look appears; it keeps this part's own level.
                var partUpgradeLevel = currentUpgradeLevel;
                SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(
                    this,
                    () =>
                    {
                        if (isAnimatedPart)
                        {
                            currentPart.animation.gameObject.SetActive(isElementPartAvailableOnCurrentUpgradeLevel);
                            if (isElementPartAvailableOnCurrentUpgradeLevel)
                            {
                                currentPart.animation.State.SetAnimation(0, namesPerLevel[partUpgradeLevel], true);
                                // Both renderer kinds get the same layer and order, so sprite
                                // parts and animated parts sort alike.
                                currentPart.animation.MeshRenderer.sortingLayerName = "GUI_Screen";
                                currentPart.animation.MeshRenderer.sortingOrder = -1;
                            }
                        }
                        else
                        {
                            currentPart.sprite.gameObject.SetActive(isElementPartAvailableOnCurrentUpgradeLevel);
                            if (isElementPartAvailableOnCurrentUpgradeLevel)
                            {
                                currentPart.sprite.SetSprite(namesPerLevel[partUpgradeLevel]);

                                currentPart.sprite.CachedRenderer.sortingLayerName = "GUI_Screen";
                                currentPart.sprite.CachedRenderer.sortingOrder = -1;
                            }
                        }
                    },
                    delay);
            }
        }
    }

    private void HouseUpgrade_OnUpgrade(string key)
    {
        if (key == houseUpgradeKey)
        {
            // Events for other keys are ignored. A match re-reads the saved level, so the new
            // level must already be stored when the event fires.
            Init(true, 0.5f);
        }
    }
}
