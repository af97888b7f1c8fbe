/*
 * Exercises the GUI layer through TestGame text commands and direct manager calls. It covers popup
 * showing, queueing and hiding; the per-owner input lock; show and hide callbacks of tween-driven
 * controls; the sliding menu panel with its lock and badge states; the HUD; and the GUILayouter's
 * sharing of length among cells. Most tests read state back from the indented tree that the show
 * command prints, where kinds appear in brackets, sprites in angle brackets and texts in quotes.
 * Static event handlers are removed in finally so they cannot leak into other tests.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GuiTests
{
    [Fact]
    public void TheSettingsButtonsPopupShowsWithInputOffUntilItIsUpAndItsCloseButtonHidesIt()
    {
        using var game = new TestGame();
        var hidden = new List<PopupType>();
        Action<GUIPopup> onHide = popup => hidden.Add(popup.TypePopup);
        GUIPopup.OnHide += onHide;
        try
        {
            // Input stays locked while the popup animates in and is unlocked 0.5 s later.
            game.Run("wait 0.5", "click settings");
            Assert.False(tk2dUIManager.Instance.InputEnabled);
            game.Session.Wait(0.5f);
            Assert.True(tk2dUIManager.Instance.InputEnabled);
            // Carriage returns are stripped so the expected tree, written with bare newlines,
            // matches on any platform.
            Assert.Contains("[popup Settings]\n  SettingsPopup\n    close [button]", game.Run("show").Replace("\r", ""));
            // The popup covers the play field: a tap there hits no dancer.
            var taps = AchievementManager.Instance.GetAchievement(AchievementKeys.TAP);
            // The tap achievement's progress serves as the probe: if it is unchanged after the
            // tap, no dancer was hit.
            double hits = taps.Progress;
            game.Run("tap 300 500");
            Assert.Equal(hits, taps.Progress);

            game.Run("click close");
            // Closing locks input again for the hide animation, and OnHide fires exactly once,
            // with Settings, when it ends.
            Assert.False(tk2dUIManager.Instance.InputEnabled);
            game.Session.Wait(0.5f);
            Assert.Equal(new[] { PopupType.Settings }, hidden);
            Assert.DoesNotContain("[popup", game.Run("show"));
            Assert.True(tk2dUIManager.Instance.InputEnabled);
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            GUIPopup.OnHide -= onHide;
        }
    }

    [Fact]
    public void PopupsWaitTheirTurnTheMiniShopReturnsToThePreviousOneAndClearingDropsAll()
    {
        using var game = new TestGame();
        var manager = SingletonMonoBehaviour<GUIPopupManager>.Instance;
        // Two popups requested back to back are queued: after 0.5 s only the message popup is up,
        // and the cat popup waits its turn.
        GUIManager.ShowMessagePopup(MessagePopup.MessageType.NoVideo);
        // The callback receives the popup instance, cast here to GUITutorialCat to set the Third
        // step, which later shows as hint "Third".
        GUIManager.ShowPopup(PopupType.Cat, null, popup => ((GUITutorialCat)popup).Initialize(TutorialCatType.Third));
        game.Session.Wait(0.5f);
        var output = game.Run("show");
        Assert.Contains("description \"No video is available right now. Please try again later.\"", output);
        Assert.DoesNotContain("[popup Cat]", output);

        // Closing the message popup lets the queued cat popup in.
        game.Run("click close", "wait 0.5");
        Assert.Contains("[popup Cat]", output = game.Run("show"));
        Assert.Contains("hint \"Third\"", output);

        // PreviousPopup is set by hand, so after the cat closes and the mini shop opens and
        // closes, BossResult must be the only popup shown.
        manager.PreviousPopup = PopupType.BossResult;
        game.Run("click cat", "wait 0.5");
        GUIManager.ShowPopup(PopupType.MiniShop);
        game.Run("wait 0.5", "click close", "wait 0.5");
        Assert.Equal(new[] { PopupType.BossResult }, manager.ShownPopups.ConvertAll(p => p.TypePopup));

        GUIManager.ShowPopup(PopupType.MiniShop);
        // ClearPopups drops the mini shop just requested; after the wait, nothing is shown and
        // input is unlocked.
        GUIManager.ClearPopups();
        game.Session.Wait(0.5f);
        Assert.Empty(manager.ShownPopups);
        Assert.True(tk2dUIManager.Instance.InputEnabled);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void InputStaysOffUntilEveryOwnerHasEnabledItAsOftenAsItDisabledIt()
    {
        using var game = new TestGame();
        object first = new object(), second = new object();
        // Disables are counted per owner. first disables twice and second once, so after second's
        // single enable and first's first enable the input is still off. Only first's second
        // enable releases it.
        GUIManager.InputDisable(first);
        GUIManager.InputDisable(first);
        GUIManager.InputDisable(second);
        GUIManager.InputEnable(second);
        GUIManager.InputEnable(first);
        Assert.False(tk2dUIManager.Instance.InputEnabled);
        GUIManager.InputEnable(first);
        Assert.True(tk2dUIManager.Instance.InputEnabled);

        GUIManager.InputDisable(second);
        // InputForceEnable unlocks input even though second still holds an unmatched disable.
        SingletonMonoBehaviour<GUIManager>.Instance.InputForceEnable();
        Assert.True(tk2dUIManager.Instance.InputEnabled);
    }

    [Fact]
    public void AShowOrHideCallbackAlwaysComesAlsoWhenImmediateCutShortOrRepeated()
    {
        using var game = new TestGame();
        var control = new GameObject("control").AddComponent<GUIControl>();
        var tween = control.gameObject.AddComponent<TweenScale>();
        tween.enabled = false;
        tween.from = Vector3.zero;
        tween.duration = 1f;
        // The control has one TweenScale that grows from zero over 1 s and starts 0.5 s after
        // Show.
        control.TweensData.Add(new GUIControl.TweenData { tween = tween, showDelay = 0.5f });
        var calls = new List<string>();

        control.Show(c => calls.Add("show"));
        game.Session.Wait(1f);
        Assert.True(control.IsAnimating);
        // After 1 s the tween is halfway: 0.5 s of delay plus 0.5 s of its 1 s run gives a factor
        // of about 0.5, checked to one decimal.
        Assert.Equal(0.5f, tween.Factor, 1);
        control.Hide(c => calls.Add("hide"));
        control.Hide(c => calls.Add("hide too"));
        // Hiding mid-show delivers the show callback no later than this point, while neither hide
        // callback runs yet and the control counts as hidden but still animating.
        Assert.Equal(new[] { "show" }, calls);
        Assert.True(control.IsHidden && control.IsAnimating);
        game.Session.Wait(1.1f);
        // Both hide callbacks run in the order they were given once the hide has played out, and
        // the object is then deactivated.
        Assert.Equal(new[] { "show", "hide", "hide too" }, calls);
        Assert.False(control.gameObject.activeSelf);

        // On an already hidden control, Hide calls back at once. Show with true skips the
        // animation, calls back immediately and leaves the tween at its end state with full scale.
        control.Hide(c => calls.Add("hidden again"));
        control.Show(c => calls.Add("immediate"), true);
        Assert.Equal(new[] { "show", "hide", "hide too", "hidden again", "immediate" }, calls);
        Assert.True(control.IsShown && !control.IsAnimating && tween.IsEndStateSet);
        Assert.Equal(Vector3.one, control.transform.localScale);
    }

    /// <summary>The content on the sliding panel and its first cell, or "" with the panel away.</summary>
    static string Panel(TestGame game)
    {
        // Expects Sliding Menu at four spaces, its content child at six and that child's first
        // cell at eight, yielding for example "Upgrade money_count".
        var match = System.Text.RegularExpressions.Regex.Match(game.Run("show").Replace("\r", ""), "\n    Sliding Menu\n      (\\w+)\n        (\\w+)");
        return match.Success ? match.Groups[1].Value + " " + match.Groups[2].Value : "";
    }

    [Fact]
    public void EachMenuButtonOpensThePanelWithItsCellsWhichItsButtonAgainOrTheCloseButtonSlidesAway()
    {
        using var game = new TestGame();
        game.Run("wait 1");
        var opened = new List<string>();
        foreach (var button in new[] { "upgrade", "house", "booster", "achievements" })
        {
            game.Run("click " + button, "wait 0.5");
            opened.Add(Panel(game));
        }
        Assert.Equal(new[] { "Upgrade money_count", "House house", "Booster autotap_duration", "Achievements tap_achievement" }, opened);
        // At six spaces, progress_bar is absent while the panel is up and reappears once it slides
        // away.
        Assert.DoesNotContain("      progress_bar", game.Run("show"));

        // Clicking the button of the content on show slides the panel away.
        game.Run("click achievements", "wait 0.5");
        Assert.Equal("", Panel(game));
        Assert.Contains("      progress_bar", game.Run("show"));
        game.Run("click booster");
        // Input is locked while the panel slides in; the panel's own close button, addressed by
        // its full path, then slides it away and unlocks input.
        Assert.False(tk2dUIManager.Instance.InputEnabled);
        game.Run("wait 0.5", "click GUI Camera/GUI/Game Screen/Sliding Menu/close", "wait 0.5");
        Assert.Equal("", Panel(game));
        Assert.True(tk2dUIManager.Instance.InputEnabled);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheMenuButtonsStayLockedUntilTheUpgradeTutorialAndTheBadgeMarksNewUpgrades()
    {
        using var game = new TestGame();
        // The character-upgrade tutorial step is marked not passed and the game restarted so it
        // loads that state; the 100 coins pay for the tutorial's purchase.
        CustomPlayerPrefs.SetBool(GamePrefs.TUTORIAL_STEP_PASS_PREFIX + TutorialKeys.CHARACTER_UPGRADE, false);
        StatisticsManager.Instance.Coins = 100;
        game.Restart();
        var output = game.Run("wait 2", "show").Replace("\r", "");
        Assert.Contains("upgrade [button]\n          upgrade_button_finger", output);
        Assert.Contains("house\n          lock <icon_lock>", output);
        // While the tutorial is pending, the house button carries a lock icon and a click on it is
        // refused.
        Assert.Contains("takes no press now", game.Run("click house"));
        // The tutorial path runs upgrade button, then the cat popup, then the money_count buy
        // button, after which every lock icon is gone.
        game.Run("click upgrade", "wait 1", "click cat", "wait 1", "click GUI Camera/GUI/Game Screen/Sliding Menu/Upgrade/money_count/buy", "wait 1");
        Assert.True(TutorialManager.Instance.IsTutorialPass(TutorialKeys.CHARACTER_UPGRADE));
        Assert.DoesNotContain("lock <icon_lock>", game.Run("show"));

        game.Restart();
        // After a restart the upgrade button shows a badge. Buying the denomination upgrade clears
        // it, and raising LevelStage to 2 brings it back.
        Assert.Contains("upgrade [button]\n          badge <icon_badge>", game.Run("wait 1.5", "show").Replace("\r", ""));
        StatisticsManager.Instance.Coins = 1000;
        game.Run("click upgrade", "wait 0.5", "click GUI Camera/GUI/Game Screen/Sliding Menu/Upgrade/denomination/buy");
        Assert.DoesNotContain("upgrade [button]\n          badge", game.Run("show").Replace("\r", ""));
        StatisticsManager.Instance.LevelStage = 2;
        Assert.Contains("upgrade [button]\n          badge", game.Run("show").Replace("\r", ""));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void TheHudShowsThePlayersCoinsLevelProgressRageAndHealthAndFollowsThem()
    {
        using var game = new TestGame();
        // A fixed seed keeps the random parts of the taps repeatable between runs.
        UnityEngine.Random.InitState(3);
        game.Run("wait 0.5");
        StatisticsManager.Instance.Coins = 1234;
        StatisticsManager.Instance.LevelCurrentProgress = 2;
        var output = game.Run("tap 300 500", "tap 300 500", "show").Replace("\r", "");
        Assert.Matches("rage <rage_progress_bar> [1-9]%", output);
        // After two taps, rage is between 1% and 9%, the bar is at 60% and health reads "3".
        Assert.Contains("bar <bar_fill> 60%\n        health \"3\"", output);
        output = game.Run("wait 2", "show").Replace("\r", "");
        // Two seconds later, 1234 coins read "1.23K", level progress reads "2/4", the bar is at
        // 50% or 51% and rage has fallen back to 0%.
        Assert.Contains("counter \"1.23K\"", output);
        Assert.Contains("counter \"2/4\"", output);
        Assert.Matches("bar <bar_fill> 5[01]%\n        level \"1\"", output);
        Assert.Contains("rage <rage_progress_bar> 0%", output);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ALayouterGivesFixedAndRelativeCellsTheirLengthAndSharesTheRestAmongFlexibleOnes()
    {
        using var game = new TestGame();
        var root = new GameObject("row");
        // The root stays inactive while cells and fields are set, because Unity defers Awake and
        // OnEnable on an inactive object until SetActive(true).
        root.SetActive(false);
        var layouter = root.AddComponent<GUILayouter>();
        var cells = new List<GUILayoutCell>();
        // Worked example for a width of 400: the fixed cell gets 100, the relative one gets 0.25 ×
        // 400 = 100, and the two flexible cells share the remaining 200 at 100 each. Starting from
        // the left edge at -200, the cell centres fall at -150, -50, 50 and 150.
        foreach (var (type, size) in new[] { (GUILayoutCellType.FixedSize, 100f), (GUILayoutCellType.Flexible, 0f), (GUILayoutCellType.RelativeFixedSize, 0.25f), (GUILayoutCellType.Flexible, 0f) })
        {
            var cell = new GameObject("cell").AddComponent<GUILayoutCell>();
            cell.transform.SetParent(root.transform);
            // GuiScene.Set assigns the named field, here the cell type, which has no public setter
            // used by this test.
            GuiScene.Set(cell, "cellType", type);
            cell.FixedSizeValue = size;
            cells.Add(cell);
        }
        var label = new GameObject("label").AddComponent<tk2dTextMesh>();
        label.transform.SetParent(cells[1].transform);
        // A left-anchored label sits at -50 in its cell's local space, which is the left edge of a
        // cell 100 wide.
        GuiScene.Set(cells[1], "anchor", AnchorType.Left);
        cells[1].LayoutHandlerObjects.Add(label.gameObject);
        GuiScene.Set(layouter, "cells", cells);
        layouter.OccupiedPixels = new Rect(-200, -20, 400, 40);
        root.SetActive(true);
        game.Session.Step();

        Assert.Equal(new[] { 100f, 100f, 100f, 100f }, cells.ConvertAll(c => c.SizeValue));
        Assert.Equal(new[] { -150f, -50f, 50f, 150f }, cells.ConvertAll(c => c.transform.localPosition.x));
        Assert.Equal(-50f, label.transform.localPosition.x);

        // With the fixed and relative cells set to zero size, the flexible cells take 200 each:
        // one spans -200 to 0 with its centre at -100, the other spans 0 to 200 with its centre at
        // 100.
        cells[0].SizeValue = 0;
        cells[2].SizeValue = 0;
        layouter.UpdateLayout();
        Assert.Equal(new[] { -100f, 100f }, new[] { cells[1].transform.localPosition.x, cells[3].transform.localPosition.x });
    }
}
