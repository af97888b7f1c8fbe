using Spine.Unity;
using UnityEngine;

/// <summary>
/// The rapper who throws the money: he wears the clothes of the upgrades bought and throws on
/// every hit.
/// </summary>
public class Rapper : Character
{
    [SerializeField, SpineAnimation] private string idleAnimation = "idle";
    [SerializeField, SpineAnimation] private string throwAnimation = "throw";

    protected override void OnEnable()
    {
        base.OnEnable();
        Upgrade.OnUpgrade += Upgrade_OnUpgrade;
    }

    protected override void OnDisable()
    {
        Upgrade.OnUpgrade -= Upgrade_OnUpgrade;
        base.OnDisable();
    }

    public override void InitCharacter(bool isFlip, int levelStage, float lifetime = 1f)
    {
        base.InitCharacter(isFlip, levelStage, lifetime);
        characterAnimation.State.SetAnimation(0, idleAnimation, true);
        DressUp();
    }

    public void ThrowMoney()
    {
        characterAnimation.State.SetAnimation(0, throwAnimation, false);
        characterAnimation.State.AddAnimation(0, idleAnimation, true, 0f);
    }

    /// <summary>
    /// Each bought upgrade puts its step's attachments on their slots.
    /// </summary>
    private void DressUp()
    {
        foreach (Upgrade upgrade in SingletonMonoBehaviour<UpgradeManager>.Instance.Upgrades)
        {
            if (upgrade.UpgradeLevel > 0 && upgrade.UpgradeSlots != null)
            {
                foreach (UpgradeSlot slot in upgrade.UpgradeSlots)
                {
                    characterAnimation.Skeleton.SetAttachment(slot.upgradeSlotName, slot.upgradeAttachmentName);
                }
            }
        }
    }

    private void Upgrade_OnUpgrade(string upgradeKey, bool isStepChanged)
    {
        if (isStepChanged)
        {
            DressUp();
        }
    }
}
