/*
 * Serializable pair naming a Spine skeleton slot and an attachment, chosen through Spine's
 * inspector pickers.
 */
using System;
using UnityEngine;
using Spine.Unity;
using Object = UnityEngine.Object;

[Serializable]
public class UpgradeSlot
{
    [SpineSlot("", "", false)]
    public string upgradeSlotName;
    [SpineAttachment(true, false, false, "", "")]
    public string upgradeAttachmentName;
}
