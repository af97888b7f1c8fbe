// Stand-in for the Spine runtime's inspector attributes (SpineSlot, SpineAttachment, SpineSkin): editor pickers on string fields, with no effect while the game runs.
using UnityEngine;

namespace Spine.Unity
{
    public class SpineSlot : PropertyAttribute
    {
        public SpineSlot(string startsWith = "", string dataField = "", bool containsBoundingBoxes = false)
        {
        }
    }

    public class SpineAttachment : PropertyAttribute
    {
        public SpineAttachment(bool currentSkinOnly = true, bool returnAttachmentPath = false, bool placeholdersOnly = false, string slotField = "", string dataField = "")
        {
        }
    }

    public class SpineSkin : PropertyAttribute
    {
        public SpineSkin(string startsWith = "", string dataField = "")
        {
        }
    }
}
