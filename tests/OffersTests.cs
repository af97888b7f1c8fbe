using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using AdNetwork = com.game.plugins.LLAppodealManager;

public class OffersTests
{
    [Fact]
    public void TheGiftAppearsPaysItsGemsOnceAndTheX2CashTimeRunsDown()
    {
        using var game = new TestGame();
        var gifts = new List<GiftType>();
        var timer = new List<int>();
        Action<GiftType> onAppear = gifts.Add;
        Action<int> onTimer = timer.Add;
        ProposalManager.OnGiftAppear += onAppear;
        ProposalManager.OnX2CashTimerStateChanged += onTimer;
        try
        {
            var statistics = StatisticsManager.Instance;
            ProposalManager.Instance.GetGift();
            Assert.Equal(0f, statistics.Gems);
            statistics.DoubleDamageBoosterDuration = 3;
            game.Session.Wait(300);
            Assert.Equal(new[] { GiftType.Diamonds }, gifts);
            Assert.Equal(new[] { 3, 2, 1, 0 }, timer);
            ProposalManager.Instance.GetGift();
            ProposalManager.Instance.GetGift();
            Assert.Equal(5f, statistics.Gems);
            Assert.Equal(statistics.LastGiftDate, statistics.LastGiftOpenedDate);
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            ProposalManager.OnGiftAppear -= onAppear;
            ProposalManager.OnX2CashTimerStateChanged -= onTimer;
        }
    }
}
