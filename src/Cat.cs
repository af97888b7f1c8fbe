using System;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// A cat beside the rapper that attacks the dancers on its own, every attackInterval seconds, with
/// the damage of the cat upgrade (its own damage while no upgrade has cat damage).
/// </summary>
public class Cat : Character
{
    [SerializeField] private float attackInterval = 1.5f;
    [SerializeField] private float damage = 1f;
    [SerializeField, SpineAnimation] private string idleAnimation = "idle";
    [SerializeField, SpineAnimation] private string attackAnimation = "attack";

    private float attackTimer;

    public event Action<Cat> OnAttack;

    public float Damage
    {
        get
        {
            Upgrade upgrade = SingletonMonoBehaviour<UpgradeManager>.Instance.Upgrades.Find(obj => obj.CatDamageInfos != null && obj.CatDamageInfos.Length > 0);
            return upgrade != null ? upgrade.CalculatedCatDamage : damage;
        }
    }

    public override void InitCharacter(bool isFlip, int levelStage, float lifetime = 1f)
    {
        base.InitCharacter(isFlip, levelStage, lifetime);
        characterAnimation.State.SetAnimation(0, idleAnimation, true);
    }

    public override void UpdateCharacter(float deltaTime)
    {
        attackTimer += deltaTime;
        if (attackTimer >= attackInterval)
        {
            attackTimer -= attackInterval;
            characterAnimation.State.SetAnimation(0, attackAnimation, false);
            characterAnimation.State.AddAnimation(0, idleAnimation, true, 0f);
            if (OnAttack != null)
            {
                OnAttack(this);
            }
        }
    }
}
