using System;
using UnityEngine;

/// <summary>
/// How a daily gift cell of one gift type looks on a day before, at or after today's gift.
/// descriptionLabelTextKey is a localisation key whose %tag_number% becomes the day number.
/// </summary>
[Serializable]
public class DailyGiftCellInfo
{
    public DailyGiftCellType cellType;
    public DailyGiftCellDayType dayType;
    public string mainIconSpriteName;
    public Vector3 mainIconSpriteScale = Vector3.one;
    public Color mainBackColor = Color.white;
    public string descriptionLabelTextKey;
    public Color descriptionLabelColor = Color.white;
}
