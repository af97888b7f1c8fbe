// Stand-in for the Spine runtime's inspector attributes: they mark string fields that name an
// animation, event, slot, attachment or skin of a skeleton. The inspector is not rebuilt, so they
// only keep what they were given.
using UnityEngine;

namespace Spine.Unity
{
    public abstract class SpineAttributeBase : PropertyAttribute
    {
        public readonly string startsWith, dataField;
        public readonly bool includeNone, fallbackToTextField;

        protected SpineAttributeBase(string startsWith, string dataField, bool includeNone, bool fallbackToTextField)
        {
            this.startsWith = startsWith;
            this.dataField = dataField;
            this.includeNone = includeNone;
            this.fallbackToTextField = fallbackToTextField;
        }
    }

    public class SpineAnimation : SpineAttributeBase
    {
        public SpineAnimation(string startsWith = "", string dataField = "", bool includeNone = true, bool fallbackToTextField = false)
            : base(startsWith, dataField, includeNone, fallbackToTextField) { }
    }

    public class SpineEvent : SpineAttributeBase
    {
        public SpineEvent(string startsWith = "", string dataField = "", bool includeNone = true, bool fallbackToTextField = false)
            : base(startsWith, dataField, includeNone, fallbackToTextField) { }
    }

    public class SpineSkin : SpineAttributeBase
    {
        public SpineSkin(string startsWith = "", string dataField = "", bool includeNone = true, bool fallbackToTextField = false)
            : base(startsWith, dataField, includeNone, fallbackToTextField) { }
    }

    public class SpineSlot : SpineAttributeBase
    {
        public readonly bool containsBoundingBoxes;

        public SpineSlot(string startsWith = "", string dataField = "", bool containsBoundingBoxes = false, bool includeNone = true, bool fallbackToTextField = false)
            : base(startsWith, dataField, includeNone, fallbackToTextField)
        {
            this.containsBoundingBoxes = containsBoundingBoxes;
        }
    }

    public class SpineAttachment : SpineAttributeBase
    {
        public readonly bool currentSkinOnly, returnAttachmentPath, placeholdersOnly;
        public readonly string slotField;

        public SpineAttachment(bool currentSkinOnly = true, bool returnAttachmentPath = false, bool placeholdersOnly = false, string slotField = "", string dataField = "", bool includeNone = true, bool fallbackToTextField = false)
            : base("", dataField, includeNone, fallbackToTextField)
        {
            this.currentSkinOnly = currentSkinOnly;
            this.returnAttachmentPath = returnAttachmentPath;
            this.placeholdersOnly = placeholdersOnly;
            this.slotField = slotField;
        }
    }
}
