/*
 * Each Show first rebuilds the cells from GiftManager's gift list, marking every day against
 * CurrentDailyGiftNumber and putting the reward text on today's cell only. The claim button takes
 * today's gift from GiftManager, pays it by cell type and hides the screen. Coins and gems go
 * straight into StatisticsManager. Booster gifts raise the stored booster count and
 * OnBoosterEarned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The daily gift screen: a cell for each day of the gift sequence (the days before today's,
/// today's with its reward, the days to come), and the button that takes today's gift and closes
/// the screen. A gift is paid once a day (GiftManager); boosters are kept to start later.
/// </summary>
public class DailyGiftScreen : GUIScreen
{
    /// <summary>
    /// Raised once per booster gift claimed, with the booster's type.
    /// </summary>
    public static event Action<ActionBoosterType> OnBoosterEarned;

    [SerializeField]
    private GUIDailyGiftCell cellPrefab;

    /// <summary>
    /// One layout slot per day; gifts beyond the slot count get no cell.
    /// </summary>
    [SerializeField]
    private List<GUILayoutCell> dayCells = new List<GUILayoutCell>();

    [SerializeField]
    private tk2dUIItem claimButton;

    /// <summary>
    /// The cells built by the last Show, destroyed at the start of the next one.
    /// </summary>
    private readonly List<GUIDailyGiftCell> cells = new List<GUIDailyGiftCell>();

    private void OnEnable()
    {
        claimButton.OnClick += ClaimButton_OnClick;
    }

    protected override void OnDisable()
    {
        claimButton.OnClick -= ClaimButton_OnClick;
        base.OnDisable();
    }

    public override void Show(Action<GUIControl> onFinished, bool immediately, float delay = 0, bool callInvokes = true)
    {
        // Building before base.Show puts the cells in place, matching the current day, when the
        // screen appears.
        CreateCells();
        base.Show(onFinished, immediately, delay, callInvokes);
    }

    private void CreateCells()
    {
        for (int i = 0; i < cells.Count; i++)
        {
            Destroy(cells[i].gameObject);
        }
        cells.Clear();

        GiftManager giftManager = SingletonMonoBehaviour<GiftManager>.Instance;
        int current = giftManager.CurrentDailyGiftNumber;
        // Stops at the shorter of the gift list and the slots: with 7 gifts and 5 slots, 5 cells
        // are made.
        for (int i = 0; i < giftManager.DailyGifts.Count && i < dayCells.Count; i++)
        {
            GiftManager.DailyGiftInfo gift = giftManager.DailyGifts[i];
            // With current 2, indices 0 and 1 are Previous, 2 is Current and 3 onward are Next;
            // index 2 is shown as day 3 (i+1).
            DailyGiftCellDayType dayType = i < current ? DailyGiftCellDayType.Previous : i == current ? DailyGiftCellDayType.Current : DailyGiftCellDayType.Next;
            // The slot's old layout objects are cleared before the new cell is placed in it.
            dayCells[i].LayoutHandlerObjects.Clear();
            GUIDailyGiftCell cell = Instantiate(cellPrefab);
            cell.Initialize(gift.cellType, dayType, i + 1, dayCells[i]);
            if (dayType == DailyGiftCellDayType.Current)
            {
                cell.InitializeReward(RewardText(gift));
            }
            cells.Add(cell);
        }
    }

    private string RewardText(GiftManager.DailyGiftInfo gift)
    {
        switch (gift.cellType)
        {
            case DailyGiftCellType.CoinsSmall:
            case DailyGiftCellType.CoinsLarge:
                // The coin amount goes through GetChestCoinsValue, as Pay does, and is shortened
                // with two decimals.
                return StuffUtility.GetShortNumber(SingletonMonoBehaviour<ProposalManager>.Instance.GetChestCoinsValue(gift.rewardCount), "F2");
            case DailyGiftCellType.GemsSmall:
            case DailyGiftCellType.GemsMedium:
            case DailyGiftCellType.GemsLarge:
                return gift.rewardCount.ToString();
            default:
                // Booster gifts show as a count, for example "x2".
                return "x" + gift.rewardCount;
        }
    }

    private void ClaimButton_OnClick()
    {
        GiftManager.DailyGiftInfo gift = SingletonMonoBehaviour<GiftManager>.Instance.TakeDailyGift();
        // A null gift pays nothing, but the screen still hides.
        if (gift != null)
        {
            Pay(gift);
        }
        Hide();
    }

    private void Pay(GiftManager.DailyGiftInfo gift)
    {
        StatisticsManager statistics = SingletonMonoBehaviour<StatisticsManager>.Instance;
        switch (gift.cellType)
        {
            case DailyGiftCellType.CoinsSmall:
            case DailyGiftCellType.CoinsLarge:
                statistics.Coins += SingletonMonoBehaviour<ProposalManager>.Instance.GetChestCoinsValue(gift.rewardCount);
                break;
            case DailyGiftCellType.GemsSmall:
            case DailyGiftCellType.GemsMedium:
            case DailyGiftCellType.GemsLarge:
                statistics.Gems += gift.rewardCount;
                break;
            case DailyGiftCellType.IncreasedDamage:
                // The cast drops any fraction of rewardCount; increased damage is the GoldenBucks
                // booster and the money gun is Autotap.
                EarnBooster(ActionBoosterType.GoldenBucks, (int)gift.rewardCount);
                break;
            case DailyGiftCellType.MoneyRain:
                EarnBooster(ActionBoosterType.MoneyRain, (int)gift.rewardCount);
                break;
            case DailyGiftCellType.MoneyGun:
                EarnBooster(ActionBoosterType.Autotap, (int)gift.rewardCount);
                break;
        }
    }

    private void EarnBooster(ActionBoosterType type, int count)
    {
        // The booster is only counted here, to be started later, and then announced.
        SingletonMonoBehaviour<StatisticsManager>.Instance.ChangeBoosterCount(type, count);
        if (OnBoosterEarned != null)
        {
            OnBoosterEarned(type);
        }
    }
}
