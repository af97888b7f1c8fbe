/*
 * Spawns floating damage-number labels from a pool under a given parent, starts their fly
 * animation, and sets their color and scale. The color for ordinary damage lives in currentColor,
 * which Start seeds with basicColor. The booster handlers, subscribed only while the component is
 * enabled, switch currentColor to criticalBoosterColor for the GoldenBucks booster and back when
 * it finishes.
 */
using UnityEngine;

public class DamageLabelSpawner : SingletonMonoBehaviour<DamageLabelSpawner>
{
    [SerializeField] private GUIDamageLabel damageLabelPrefab = null;
    [SerializeField] private float textSizeIncreasingCoefficient;

    [SerializeField] private Color32 basicColor;
    [SerializeField] private Color32 criticalBoosterColor;
    /// <summary>
    /// Color used for non-cat labels: basicColor by default, criticalBoosterColor between a
    /// GoldenBucks start and finish event.
    /// </summary>
    private Color32 currentColor;

    [SerializeField] private float flyHeight = 40;
    [SerializeField] private float flyTime = 0.5f;

    private void Start()
    {
        currentColor = basicColor;
    }

    private void OnEnable()
    {
        BoosterChecker.OnBoosterStart += BoosterChecker_OnBoosterStart;
        BoosterChecker.OnBoosterFinish += BoosterChecker_OnBoosterFinish;
    }

    private void OnDisable()
    {
        BoosterChecker.OnBoosterStart -= BoosterChecker_OnBoosterStart;
        BoosterChecker.OnBoosterFinish -= BoosterChecker_OnBoosterFinish;
    }

    public void SpawnDamage(Vector3 spawnPosition, Transform parent, string damageString, bool isCritical, bool isCatDamage = false)
    {
        // Labels are popped from the prefab's pool, so a reused label may still carry an earlier
        // parent, position, color or scale, and each is rewritten below.
        ObjectPool damageLabelPool = PoolManager.Instance.PoolForObject(damageLabelPrefab.gameObject);
        GameObject damageLabelObject = damageLabelPool.Pop();
        GUIDamageLabel damageLabel = damageLabelObject.GetComponent<GUIDamageLabel>();
        if (damageLabel != null)
        {
            // The parent is set before localPosition so spawnPosition is read in the parent's
            // local space.
            damageLabel.CachedTransform.SetParent(parent);
            damageLabel.CachedTransform.localPosition = spawnPosition;

            // Fly height follows screen density, e.g. flyHeight 40 with RetinaMultiplier 2 flies
            // 80 units.
            damageLabel.Initialize(damageString, flyHeight * GameManager.RetinaMultiplier, flyTime);

            tk2dTextMesh label = damageLabel.Label;
            if (label != null)
            {
                // Cat damage always uses basicColor, so the booster color never reaches it.
                label.color = !isCatDamage ? currentColor : basicColor;

                // Scale is set in both branches because a pooled label could keep the enlarged
                // critical scale from its last use.
                if (isCritical)
                {
                    label.scale = new Vector2(textSizeIncreasingCoefficient, textSizeIncreasingCoefficient);
                }
                else
                {
                    label.scale = Vector2.one;
                }
            }
        }
    }

    private void BoosterChecker_OnBoosterStart(ActionBoosterType boosterType)
    {
        // Any booster type other than GoldenBucks leaves the color as it is.
        if (boosterType == ActionBoosterType.GoldenBucks)
        {
            currentColor = criticalBoosterColor;
        }
    }

    private void BoosterChecker_OnBoosterFinish(ActionBoosterType boosterType)
    {
        if (boosterType == ActionBoosterType.GoldenBucks)
        {
            currentColor = basicColor;
        }
    }
}
