/*
 * Base for displayable items: an icon name plus localization keys for name, description and
 * complete description. Each key is resolved through LocalisationManager on every read. ContentKey
 * and Initialize are virtual so subclasses supply their own key and setup.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Pairs a level with a price multiplier and is serializable so it can be edited in the inspector.
/// </summary>
[Serializable]
public class ContentStep
{
    public int upgradeLevel;
    public float upgradePriceMultiplier;
}

public class Content : MonoBehaviour
{
    /// <summary>
    /// This field is private, not serialized and never assigned, so the base ContentKey returns
    /// null unless a subclass overrides it.
    /// </summary>
    private string contentKey;
    [SerializeField]
    protected string iconName;
    [SerializeField]
    protected string nameLocalizationKey;
    [SerializeField]
    protected string descriptionLocalizationKey;
    [SerializeField]
    protected string completeDescriptionLocalizationKey;

    public virtual string ContentKey
    {
        get
        {
            return contentKey;
        }
    }

    public string IconName
    {
        get
        {
            return iconName;
        }
    }

    public virtual string Name
    {
        get
        {
            return LocalisationManager.LocalizedStringOrSource(nameLocalizationKey);
        }
    }

    public virtual string Description
    {
        get
        {
            return LocalisationManager.LocalizedStringOrSource(descriptionLocalizationKey);
        }
    }

    public virtual string CompleteDescription
    {
        get
        {
            return LocalisationManager.LocalizedStringOrSource(completeDescriptionLocalizationKey);
        }
    }
    
    public virtual void Initialize()
    { }
}
