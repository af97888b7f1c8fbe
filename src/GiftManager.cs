using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The gifts' tables and the daily gift's course. The daily gifts come in a sequence, one a day:
/// taking today's gift moves the sequence on, and after its last day it starts again.
/// </summary>
public class GiftManager : SingletonMonoBehaviour<GiftManager>
{
    /// <summary>
    /// One day of the daily gift sequence: what it gives and how much.
    /// </summary>
    [Serializable]
    public class DailyGiftInfo
    {
        public DailyGiftCellType cellType;
        public float rewardCount;
    }

    [SerializeField]
    private List<RewardTypeInfo> beforeBossRewardInfo = new List<RewardTypeInfo>();

    [SerializeField]
    private List<DailyGiftInfo> dailyGifts = new List<DailyGiftInfo>();

    [SerializeField]
    private List<DailyGiftCellInfo> dailyGiftCellInfos = new List<DailyGiftCellInfo>();

    /// <summary>
    /// Gems an opened gift chest holds, paid by the before-boss reward popup in place of a booster.
    /// </summary>
    public int GiftChestGeneratedGems { get; set; }

    /// <summary>
    /// The before-boss chest's rewards, one drawn by weight.
    /// </summary>
    public List<RewardTypeInfo> BeforeBossRewardInfo
    {
        get { return beforeBossRewardInfo; }
    }

    public List<DailyGiftInfo> DailyGifts
    {
        get { return dailyGifts; }
    }

    /// <summary>
    /// Index in DailyGifts of the gift to take next.
    /// </summary>
    public int CurrentDailyGiftNumber
    {
        get { return CustomPlayerPrefs.GetInt(GamePrefs.CURRENT_DAILY_GIFT_NUMBER) % dailyGifts.Count; }
    }

    /// <summary>
    /// True unless a daily gift was taken today.
    /// </summary>
    public bool IsDailyGiftAvailable
    {
        get
        {
            DateTime lastDate = CustomPlayerPrefs.GetDate(GamePrefs.LAST_DAILY_GIFT_DATE_KEY);
            return lastDate.Date < SingletonMonoBehaviour<StatisticsManager>.Instance.CurrentTime.Date;
        }
    }

    public DailyGiftCellInfo CellInfoByType(DailyGiftCellType cellType, DailyGiftCellDayType dayType)
    {
        return dailyGiftCellInfos.Find(info => info.cellType == cellType && info.dayType == dayType);
    }

    /// <summary>
    /// Takes today's gift for the caller to pay: records the day and moves the sequence on. Null when
    /// today's gift was already taken.
    /// </summary>
    public DailyGiftInfo TakeDailyGift()
    {
        if (!IsDailyGiftAvailable)
        {
            return null;
        }
        int number = CurrentDailyGiftNumber;
        CustomPlayerPrefs.SetInt(GamePrefs.CURRENT_DAILY_GIFT_NUMBER, number + 1);
        CustomPlayerPrefs.SetDate(GamePrefs.LAST_DAILY_GIFT_DATE_KEY, SingletonMonoBehaviour<StatisticsManager>.Instance.CurrentTime, true);
        return dailyGifts[number];
    }
}
