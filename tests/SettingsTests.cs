/*
 * Tests the settings popup and the progress and reminder services behind it. Toggles for sound,
 * music and vibration must persist across a restart, and a cloud save followed by a restore must
 * bring back coins, stage, upgrades and what they give. ProgressSetter is checked by a round trip,
 * device to cloud and back: Copy runs the setter's collect-and-save sequence, and Values reads its
 * six private dictionaries by reflection. Notification tests read LLNotificationManager.Scheduled
 * to see which reminders were queued and at what hours.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SettingsTests
{
    /// <summary>The game screen's settings button opens the settings.</summary>
    static string OpenSettings(TestGame game) => game.Run("wait 0.5", "click settings", "wait 0.5", "show");

    [Fact]
    public void SettingsToggleSoundsMusicAndVibrationForGoodAndOpenTheTerms()
    {
        using var game = new TestGame();
        // The list of opened pages is static, so it is cleared to hold only what these clicks
        // open.
        Application.OpenedUrls.Clear();
        OpenSettings(game);
        // Restoring purchases with nothing bought leaves no-ads off, and the terms click opens
        // exactly one page.
        var output = game.Run("click sound", "click music", "click vibration", "click terms", "click restore_purchases", "show");
        Assert.Contains("label \"Sound: OFF\"", output);
        Assert.Contains("label \"Music: OFF\"", output);
        Assert.Contains("label \"Vibration: OFF\"", output);
        Assert.Equal(new[] { "http://127.0.0.1:8080/terms" }, Application.OpenedUrls);
        Assert.False(StatisticsManager.Instance.IsNoADSEnable);

        // After the restart, every switch that was turned off is still off, and one click turns
        // sound back on.
        game.Restart();
        Assert.False(AudioManager.Instance.IsSoundsEnabled);
        Assert.False(AudioManager.Instance.IsMusicEnabled);
        Assert.False(LLVibrationManager.IsVibrationEnabled);
        Assert.Contains("label \"Sound: OFF\"", OpenSettings(game));
        game.Run("click sound");
        Assert.True(AudioManager.Instance.IsSoundsEnabled);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ProgressSavedToTheCloudComesBackOnRestoreAndNoCloudSaveOffersNothing()
    {
        using var game = new TestGame();
        LLSavedGamesGPGS.LoadGameProgress();
        var stats = StatisticsManager.Instance;
        var outerwear = UpgradeManager.Instance.Upgrades.Find(u => u.UpgradeKey == UpgradeKeys.RAPPER_OUTERWEAR);
        var critical = UpgradeManager.Instance.Upgrades.Find(u => u.UpgradeKey == "golden_bucks_critical_chance");
        stats.Coins = 500;
        outerwear.UpgradeLevel = 2;
        critical.UpgradeLevel = 20;
        stats.LevelStage = 3;
        CustomPlayerPrefs.SetInt(GamePrefs.TOTAL_MINUTES_INGAME, 5);
        // What the upgrades give is noted now, so the values can be compared after the restore.
        float outerwearCoins = outerwear.UpgradeCoins, criticalChance = BoosterManager.Instance.BoosterX2Damage.CurrentCritChance;

        OpenSettings(game);
        // With nothing saved yet, the popup offers only the save button.
        var output = game.Run("click restore_progress", "wait 0.5", "show");
        Assert.Contains("[popup RestoreProgress]", output);
        Assert.Contains("save_to_cloud [button]", output);
        Assert.DoesNotContain("load_from_cloud", output);

        output = game.Run("click save_to_cloud", "show");
        Assert.Contains("load_from_cloud [button]", output);
        // Local progress is changed to other values, so only the cloud restore can bring the saved
        // ones back.
        stats.Coins = 7;
        outerwear.UpgradeLevel = 0;
        critical.UpgradeLevel = 0;
        stats.LevelStage = 1;
        CustomPlayerPrefs.SetInt(GamePrefs.TOTAL_MINUTES_INGAME, 0);
        output = game.Run("click load_from_cloud", "wait 0.5", "show");
        Assert.Equal(500, stats.Coins);
        Assert.Equal(5, stats.TotalInGameMinutes);
        Assert.Equal(3, stats.LevelStage);
        Assert.Equal(2, outerwear.UpgradeLevel);
        // What the upgrades give comes back with them.
        Assert.Equal(outerwearCoins, outerwear.UpgradeCoins);
        Assert.Equal(criticalChance, BoosterManager.Instance.BoosterX2Damage.CurrentCritChance);
        // Stage 3's location comes back along with the stage.
        Assert.Contains("<location_discoclub>", output);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ProgressCopiedToTheCloudAndBackKeepsEveryKeyTheSetterNames()
    {
        using var game = new TestGame();
        LLSavedGamesGPGS.LoadGameProgress();
        var device = new StatisticsProgressSaver();
        var cloud = new ICloudProgressSaver();
        // This setter only collects, to learn which keys exist and what type each value has.
        var names = ProgressSetter.Create(cloud, device);
        names.CollectAllProgress();
        // Every key the setter names gets a value of its own on the device.
        int n = 0;
        // n gives each key its own value: bools alternate, numbers follow n, and each date lies n
        // days after a fixed start.
        foreach (var (key, value) in Values(names))
        {
            n++;
            switch (value)
            {
                case bool _: CustomPlayerPrefs.SetBool(key, n % 2 == 0); break;
                case int _: CustomPlayerPrefs.SetInt(key, n); break;
                case float _: CustomPlayerPrefs.SetFloat(key, n + 0.5f); break;
                case double _: CustomPlayerPrefs.SetDouble(key, n + 0.25); break;
                case DateTime _: CustomPlayerPrefs.SetDate(key, new DateTime(2024, 1, 1).AddDays(n)); break;
                case string _: CustomPlayerPrefs.SetString(key, "s" + n); break;
            }
        }
        StatisticsManager.Instance.LevelStage = 6;
        StatisticsManager.Instance.SetHouseUpgradeLevel(HouseUpgradeKeys.HOUSE_UPGRADE_VAULT, 2);
        var before = Copy(device, cloud);

        // Wiping the prefs means only the cloud copy can bring the values back.
        PlayerPrefs.DeleteAll();
        var after = Copy(cloud, device);
        // Both lists are sorted by key first, since the two copies may list the keys in different
        // orders.
        Assert.Equal(before.OrderBy(p => p.key), after.OrderBy(p => p.key));
        Assert.Equal(6, StatisticsManager.Instance.LevelStage);
        Assert.Equal(2, StatisticsManager.Instance.GetHouseUpgradeLevel(HouseUpgradeKeys.HOUSE_UPGRADE_VAULT));
    }

    /// <summary>Copies the loader's whole progress to the saver; what it copied.</summary>
    static List<(string key, object value)> Copy(ProgressSaver loader, ProgressSaver saver)
    {
        var setter = ProgressSetter.Create(saver, loader);
        setter.CollectUserProgress();
        setter.CollectAllProgress();
        setter.SaveProgress();
        return Values(setter);
    }

    /// <summary>
    /// Reads the setter's six private dictionaries by name and flattens them into key/value pairs,
    /// grouped by field in the order listed. If one of these field names is missing, GetField
    /// returns null and the reflection call throws.
    /// </summary>
    static List<(string key, object value)> Values(ProgressSetter setter)
    {
        var result = new List<(string, object)>();
        foreach (var field in new[] { "dates", "bools", "strings", "ints", "floats", "doubles" })
            foreach (DictionaryEntry entry in (IDictionary)typeof(ProgressSetter).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(setter))
                result.Add(((string)entry.Key, entry.Value));
        return result;
    }

    [Fact]
    public void AllowedRemindersAreScheduledInTheirHoursWhenTheGameLeavesAndTurningThemOffCancelsThem()
    {
        using var game = new TestGame();
        LLNotificationManager.Scheduled.Clear();
        // Before reminders are allowed, leaving the game and coming back schedules nothing.
        game.Run("pause", "resume");
        Assert.Empty(LLNotificationManager.Scheduled);

        NotificationManager.Instance.QueryNotification();
        game.Run("pause");
        // Once allowed, leaving the game schedules three gift reminders, and every reminder falls
        // between 10:00 and 23:59.
        Assert.Equal(3, LLNotificationManager.Scheduled.Count(n => n.key == "Gift"));
        Assert.All(LLNotificationManager.Scheduled, n => Assert.InRange(n.fireDate.Hour, 10, 23));
        game.Run("resume");

        // Turning notifications off cancels what was scheduled.
        NotificationManager.Instance.IsEnableNotification = false;
        Assert.Empty(LLNotificationManager.Scheduled);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AReminderOutsideTheAllowedHoursMovesToTheirStart()
    {
        using var game = new TestGame();
        LLNotificationManager.Scheduled.Clear();
        var manager = NotificationManager.Instance;
        manager.QueryNotification();
        // A reward reminder for 7:30 with a count of 2 moves to 10:00 that day and 10:00 the next,
        // while the gift at 15:20 stays as it is.
        manager.RegisterNotification(NotificationManager.RidesNotificationType.Reward, new DateTime(2030, 1, 5, 7, 30, 0), 2);
        manager.RegisterNotification(NotificationManager.RidesNotificationType.Gift, new DateTime(2030, 1, 5, 15, 20, 0));
        Assert.Equal(new[] { new DateTime(2030, 1, 5, 10, 0, 0), new DateTime(2030, 1, 6, 10, 0, 0), new DateTime(2030, 1, 5, 15, 20, 0) },
            LLNotificationManager.Scheduled.Select(n => n.fireDate));
    }
}
