using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void ThePrestigePopupResetsTheProgressForThePrestigeOfTheStageRangeReached()
    {
        using var game = new TestGame();
        var stats = StatisticsManager.Instance;
        stats.LevelStage = 17;
        stats.Coins = 500;
        GUIManager.ShowPopup(PopupType.Prestige);
        Assert.Contains("prestige \"+5\"", game.Run("wait 0.5", "show"));
        game.Run("click reset", "wait 0.5");
        Assert.Equal(5f, stats.Prestige);
        Assert.Equal(1, stats.LevelStage);
        Assert.Equal(0d, stats.Coins);
        Assert.DoesNotContain("[popup", game.Run("show"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheSubscriptionPopupsShowThePlansAndLinksAndARefusedPurchaseOrRestoreGrantsNothing()
    {
        using var game = new TestGame();
        var stats = StatisticsManager.Instance;
        LLApplicationWebViewController.ShownUrls.Clear();
        GUIManager.ShowPopup(PopupType.AutoRenewableSubscription);
        var output = game.Run("wait 0.5", "show").Replace("\r", "");
        Assert.Contains("    trial [button]\n      price\n        label \"$7.99\"", output);
        Assert.Contains("    month [button]\n      price\n        label \"$19.99\"", output);
        Assert.Contains("    year [button]\n      price\n        label \"$59.99\"", output);
        game.Run("click privacy policy", "click terms of use", "click trial");
        Assert.Equal(new[] { SubscriptionManager.Instance.PrivacyPolicyLink, SubscriptionManager.Instance.TermsOfUseLink }, LLApplicationWebViewController.ShownUrls);
        Assert.True(tk2dUIManager.Instance.InputEnabled);
        Assert.Contains("[popup AutoRenewableSubscription]", game.Run("show"));
        game.Run("click close", "wait 0.5");
        Assert.True(stats.IsFirstSubscribeShown);

        GUIManager.ShowPopup(PopupType.AutoRenewableSubscriptionFoolishStart);
        Assert.Contains("$7.99/week", game.Run("wait 0.5", "click trial", "click restore", "wait 0.5", "show"));
        Assert.True(tk2dUIManager.Instance.InputEnabled);
        game.Run("click close", "wait 0.5");
        Assert.DoesNotContain("[popup", game.Run("show"));
        Assert.Equal(0f, stats.Gems);
        Assert.False(SubscriptionManager.Instance.IsSubscriptionActive);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
