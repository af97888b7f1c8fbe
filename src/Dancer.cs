using System;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// A dancer on the stage (or a boss): it appears, dances until its health is spent, and dies or
/// leaves; a boss also counts down the lifetime it was given.
/// </summary>
public class Dancer : Character
{
    [SerializeField, SpineAnimation] private string appearAnimation = "appear";
    [SerializeField, SpineAnimation] private string danceAnimation = "dance";
    [SerializeField, SpineAnimation] private string deathAnimation = "death";
    [SerializeField, SpineAnimation] private string leaveAnimation = "leave";

    private float lifetime;
    private float remainLifetime;
    private string finishAnimation;
    private Action onFinish;

    public float TotalHealth { get; private set; }

    public float Health { get; private set; }

    /// <summary>
    /// Neither dying nor leaving.
    /// </summary>
    public bool IsActive
    {
        get { return finishAnimation == null; }
    }

    public float Lifetime
    {
        get { return lifetime; }
    }

    public float RemainLifetime
    {
        get { return remainLifetime; }
    }

    /// <summary>
    /// A lifetime of zero or less never runs out.
    /// </summary>
    public override void InitCharacter(bool isFlip, int levelStage, float lifetime = 1f)
    {
        base.InitCharacter(isFlip, levelStage, lifetime);
        this.lifetime = remainLifetime = lifetime;
        characterAnimation.State.SetAnimation(0, appearAnimation, false);
        characterAnimation.State.AddAnimation(0, danceAnimation, true, 0f);
    }

    public void SetHealth(float health)
    {
        TotalHealth = Health = health;
    }

    public void ApplyDamage(float damage)
    {
        Health = Mathf.Max(0f, Health - damage);
    }

    public override void UpdateCharacter(float deltaTime)
    {
        if (lifetime > 0f)
        {
            remainLifetime = Mathf.Max(0f, remainLifetime - deltaTime);
        }
    }

    /// <summary>
    /// Plays the death (or, for a dancer that was not beaten, the leave) animation once and calls
    /// back when it has played.
    /// </summary>
    public void Disappear(bool isDeath, Action onFinished)
    {
        finishAnimation = isDeath ? deathAnimation : leaveAnimation;
        onFinish = onFinished;
        characterAnimation.State.SetAnimation(0, finishAnimation, false);
    }

    protected override void CharacterAnimation_State_Complete(Spine.TrackEntry trackEntry)
    {
        if (onFinish != null && trackEntry.Animation.Name == finishAnimation)
        {
            Action callback = onFinish;
            onFinish = null;
            callback();
        }
    }
}
