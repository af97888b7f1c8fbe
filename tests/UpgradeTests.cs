/*
 * Checks how upgrade levels drive prices, income, the subscription cat's hit, booster values and
 * the prestige reset. Upgrades and mansion upgrades are found by key in their managers' lists and
 * changed by setting their levels. The tests then read the values derived from those levels, some
 * only after a restart or an in-game wait.
 */
using System;
using UnityEngine;
using Xunit;

public class UpgradeTests
{
    static Upgrade Find(string key) => UpgradeManager.Instance.Upgrades.Find(u => u.UpgradeKey == key);

    static HouseUpgrade House(string key) => HouseUpgradesList.Instance.HouseUpgrades.Find(h => h.HouseUpgradeKey == key);

    [Fact]
    public void PriceAndMoneyGrowWithTheLevelByTheirStepsAndTheLevelIsKept()
    {
        using var game = new TestGame();
        var outerwear = Find(UpgradeKeys.RAPPER_OUTERWEAR);
        Assert.Equal(50f, outerwear.UpgradePrice, 3);
        outerwear.UpgradeLevel = 1;
        Assert.Equal(1f, outerwear.UpgradeCoins);
        // Level 0 costs 50 and level 1 costs 56, while level 1 earns 1 coin.
        Assert.Equal(56f, outerwear.UpgradePrice, 3);
        // Reaching the next step multiplies the money the upgrade gives.
        outerwear.UpgradeLevel = 10;
        // At level 10 the income jumps to 20, and it reads the same after a restart, so the level
        // was saved.
        Assert.Equal(20f, outerwear.UpgradeCoins);
        game.Restart();
        Assert.Equal(20f, Find(UpgradeKeys.RAPPER_OUTERWEAR).UpgradeCoins);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheSubscriptionCatsHitFollowsItsUpgradesLevelAndTheStatue()
    {
        using var game = new TestGame();
        CustomPlayerPrefs.SetDate(GamePrefs.LAST_ACTIVE_SUBSCRIPTION, DateTime.Now.AddDays(5));
        // A membership with a reward already taken today leaves the subscription cat active
        // without a reward popup covering the screen.
        CustomPlayerPrefs.SetDate(GamePrefs.SUBSCRIPTION_REWARD_DATE, DateTime.Now);
        game.Restart();
        Assert.Contains("damage \"3\"", game.Run("wait 1.6", "show"));
        Find(UpgradeKeys.CRITICAL_DAMAGE).UpgradeLevel = 10;
        // The hit goes from 3 to 18 with critical damage at level 10, and to 22.5 once the statue
        // is bought.
        Assert.Contains("damage \"18\"", game.Run("wait 1.5", "show"));
        House(HouseUpgradeKeys.HOUSE_UPGRADE_STATUE).UpgradeLevel = 1;
        Assert.Contains("damage \"22.5\"", game.Run("wait 1.5", "show"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void UpgradesOpenAsTheStageReachesTheirStartLevelAndStayOpen()
    {
        using var game = new TestGame();
        var stats = StatisticsManager.Instance;
        int newContent = 0;
        Action onNew = () => newContent++;
        UpgradeManager.OnNewContent += onNew;
        try
        {
            Assert.True(Find(UpgradeKeys.MONEY_COUNT).IsOpen);
            Assert.False(Find(UpgradeKeys.RAPPER_PANTS).IsOpen);
            stats.LevelStage = 2;
            // Setting the same stage twice and then going back raises OnNewContent once, and the
            // opened upgrade stays open and marked new.
            stats.LevelStage = 2;
            stats.LevelStage = 1;
            Assert.True(Find(UpgradeKeys.RAPPER_PANTS).IsOpen);
            Assert.True(Find(UpgradeKeys.RAPPER_PANTS).IsNew);
            Assert.False(Find(UpgradeKeys.RAPPER_HEADWEAR).IsOpen);
            Assert.Equal(1, newContent);
        }
        finally
        {
            UpgradeManager.OnNewContent -= onNew;
        }
    }

    [Fact]
    public void BoosterValuesFollowTheirUpgradesAndTheMansion()
    {
        using var game = new TestGame();
        var boosters = BoosterManager.Instance;
        Assert.Equal(5f, boosters.BoosterMoneyGun.TouchesPerSecond);
        Assert.Equal(0.05f, boosters.BoosterMoneyRain.HealthPercent, 4);
        Assert.Equal(20, boosters.BoosterGoldenBucks.SecDuration);
        Assert.Equal(1800, boosters.BoosterX2Cash.SecDuration);
        Assert.Equal(0.05f, boosters.BoosterX2Damage.CurrentCritChance, 4);
        Assert.Null(boosters.GetBooster(ActionBoosterType.None));

        Find(UpgradeKeys.AUTOTAP_DAMAGE).UpgradeLevel = 2;
        Find(UpgradeKeys.MONEY_RAIN_DAMAGE).UpgradeLevel = 4;
        Find(UpgradeKeys.INCREASED_DAMAGE_DURATION).UpgradeLevel = 3;
        Find(UpgradeKeys.GOLDEN_BUCKS_CRITICAL_CHANCE).UpgradeLevel = 12;
        Find(UpgradeKeys.INCREASED_CASH_DURATION).UpgradeLevel = 2;
        // Each booster reads its own upgrade: for example the money gun goes from 5 to 6 touches a
        // second at level 2, and the cash booster from 1800 to 2400 seconds.
        Assert.Equal(6f, boosters.BoosterMoneyGun.TouchesPerSecond);
        Assert.Equal(0.07f, boosters.BoosterMoneyRain.HealthPercent, 4);
        Assert.Equal(26, boosters.BoosterGoldenBucks.SecDuration);
        Assert.Equal(0.13f, boosters.BoosterX2Damage.CurrentCritChance, 4);
        Assert.Equal(3f, boosters.BoosterX2Damage.MinGoldenBucksDamageMultiplier);
        Assert.Equal(2400, boosters.BoosterX2Cash.SecDuration);

        // Mansion levels already bought count at once.
        House(HouseUpgradeKeys.HOUSE_UPGRADE_HELICOPTER).UpgradeLevel = 1;
        House(HouseUpgradeKeys.HOUSE_UPGRADE_CAT_STATUE).UpgradeLevel = 1;
        // The helicopter and the cat statue raise these same values to 9 touches and 4800 seconds.
        Assert.Equal(9f, boosters.BoosterMoneyGun.TouchesPerSecond);
        Assert.Equal(4800, boosters.BoosterX2Cash.SecDuration);
        // The dance floor lowers coin prices.
        House(HouseUpgradeKeys.HOUSE_UPGRADE_DANCE_FLOOR).UpgradeLevel = 1;
        // Base price 25 divided by the dance floor's 1.2 gives about 20.833.
        Assert.Equal(25f / 1.2f, Find(UpgradeKeys.MONEY_COUNT).UpgradePrice, 3);

        Assert.Equal(1f, boosters.BoosterCashMultiplier);
        StatisticsManager.Instance.DoubleDamageBoosterDuration = 60;
        // While DoubleDamageBoosterDuration is set, the cash multiplier is 2.
        Assert.Equal(2f, boosters.BoosterCashMultiplier);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void PrestigeResetPaysPrestigeAndTakesStageCoinsAndCoinUpgradesBack()
    {
        using var game = new TestGame();
        var stats = StatisticsManager.Instance;
        var house = HouseManager.Instance;
        int resets = 0;
        Action onReset = () => resets++;
        HouseManager.OnProgressReset += onReset;
        try
        {
            stats.LevelStage = 9;
            house.ResetProgress();
            // At stage 9, below the reset level of 10, the reset does nothing: the stage stays,
            // the house button stays off, and no reset event is raised.
            Assert.Equal(9, stats.LevelStage);
            Assert.False(house.IsHouseButtonActive);
            Assert.Equal(10, house.ResetLevel);

            stats.LevelStage = 16;
            // The house tutorial is marked not passed, so its not-active flag reads false before
            // the reset.
            stats.SetTutorialStepPass(TutorialKeys.HOUSE, false);
            Assert.False(house.IsHouseTutorialNotActive);
            stats.Coins = 1000;
            var outerwear = Find(UpgradeKeys.RAPPER_OUTERWEAR);
            outerwear.UpgradeLevel = 12;
            Find(UpgradeKeys.AUTOTAP_DAMAGE).UpgradeLevel = 3;
            house.ResetProgress();

            Assert.Equal(1, resets);
            // The reset at stage 16 pays 5 prestige and takes the coins back to 0 and the stage
            // back to 1.
            Assert.Equal(5f, stats.Prestige);
            Assert.Equal(0d, stats.Coins);
            Assert.Equal(1, stats.LevelStage);
            Assert.Equal(0, outerwear.UpgradeLevel);
            // Coin upgrades go back to 0 but keep their level and slots from before the reset,
            // while booster upgrades such as autotap damage keep their levels.
            Assert.Equal(12, outerwear.UpgradeLevelBeforeProgressReset);
            Assert.Equal("outerwear_2", outerwear.UpgradeSlotsBeforeProgressReset[0].upgradeAttachmentName);
            Assert.Equal(3, Find(UpgradeKeys.AUTOTAP_DAMAGE).UpgradeLevel);
            Assert.Equal(6.5f, BoosterManager.Instance.BoosterMoneyGun.TouchesPerSecond);
            Assert.True(house.IsHouseButtonActive);
            // The reset just taken is no longer available, and the house button is switched on.
            Assert.False(house.IsProgressResetAvailable);
            Assert.True(BoosterManager.Instance.GetBooster(ActionBoosterType.IncreasedCash).IsOpen);
        }
        finally
        {
            HouseManager.OnProgressReset -= onReset;
        }
        Assert.Empty(EngineLoop.Exceptions);
    }
}
