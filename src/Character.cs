/*
 * Base component for a Spine-animated character that keeps its type and skeleton animation and
 * mirrors a flip flag onto the skeleton. While enabled, it routes the animation state's Event and
 * Complete callbacks to overridable handlers, and subclasses supply the init and per-frame
 * behaviour.
 */
using Spine.Unity;
using UnityEngine;

public class Character : MonoBehaviour
{
    #region Serialize Fields
    [SerializeField] CharacterType characterType = default;
    #endregion

    #region Children Fields
    [SerializeField] protected SkeletonAnimation characterAnimation = default;
    #endregion

    #region Data Fields
    [SerializeField] bool isNewCharacter = false; // 등장하는 경우 true
    bool isFlipped = false;
    #endregion

    #region Properties
    public SkeletonAnimation CharacterAnimation { get { return characterAnimation; } }
    public CharacterType CharacterType { get { return characterType; } }
    public virtual bool IsFlipped
    {
        get { return isFlipped; }
        set
        {
            // Writes FlipX only on change, so a fresh instance set to false never touches the
            // skeleton's own starting flip.
            if (isFlipped != value)
            {
                isFlipped = value;
                characterAnimation.Skeleton.FlipX = IsFlipped;
            }
        }
    }
    public bool IsNewCharacter { get { return isNewCharacter; } }
    #endregion


    #region Unity Methods

    /// <summary>
    /// Pairing this with the removal in OnDisable keeps repeated enable/disable cycles from
    /// registering the handlers twice.
    /// </summary>
    protected virtual void OnEnable()
    {
        characterAnimation.State.Event += CharacterAnimation_State_Event;
        characterAnimation.State.Complete += CharacterAnimation_State_Complete;
    }
    protected virtual void OnDisable()
    {
        characterAnimation.State.Event -= CharacterAnimation_State_Event;
        characterAnimation.State.Complete -= CharacterAnimation_State_Complete;
    }

    #endregion

    #region Methods

    /// <summary>
    /// The base uses only isFlip, and levelStage and lifetime are left for overrides.
    /// </summary>
    public virtual void InitCharacter(bool isFlip, int levelStage, float lifetime = 1f)
    {
        IsFlipped = isFlip;
    }

    /// <summary>
    /// This is an empty hook that the caller drives with its own deltaTime.
    /// </summary>
    public virtual void UpdateCharacter(float deltaTime)
    {
    }

    #endregion


    #region CharacterAnimation Listeners
    protected virtual void CharacterAnimation_State_Event(Spine.TrackEntry trackEntry, Spine.Event e) { }
    protected virtual void CharacterAnimation_State_Complete(Spine.TrackEntry trackEntry) { }
    #endregion
}
