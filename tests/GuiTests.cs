using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GuiTests
{
    [Fact]
    public void APopupShowsWithInputOffUntilItIsUpAndItsCloseButtonHidesIt()
    {
        using var game = new TestGame();
        var shown = 0;
        var hidden = new List<PopupType>();
        Action<GUIPopup> onHide = popup => hidden.Add(popup.TypePopup);
        GUIPopup.OnHide += onHide;
        try
        {
            GUIManager.ShowPopup(PopupType.MiniShop, control => shown++);
            game.Session.Step();
            Assert.False(tk2dUIManager.Instance.InputEnabled);
            Assert.Equal(0, shown);

            game.Session.Wait(0.5f);
            Assert.True(tk2dUIManager.Instance.InputEnabled);
            Assert.Equal(1, shown);
            Assert.Contains("[popup MiniShop]\n  MiniShopPopup\n    close [button]", game.Run("show").Replace("\r", ""));

            game.Run("click close", "wait 0.5");
            Assert.Equal(new[] { PopupType.MiniShop }, hidden);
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
        GUIManager.ShowMessagePopup(MessagePopup.MessageType.NoVideo);
        GUIManager.ShowPopup(PopupType.Cat, null, popup => ((GUITutorialCat)popup).Initialize(TutorialCatType.Third));
        game.Session.Wait(0.5f);
        var output = game.Run("show");
        Assert.Contains("description \"No video is available right now. Please try again later.\"", output);
        Assert.DoesNotContain("[popup Cat]", output);

        game.Run("click close", "wait 0.5");
        Assert.Contains("[popup Cat]", output = game.Run("show"));
        Assert.Contains("hint \"Third\"", output);

        manager.PreviousPopup = PopupType.BossResult;
        game.Run("click cat", "wait 0.5");
        GUIManager.ShowPopup(PopupType.MiniShop);
        game.Run("wait 0.5", "click close", "wait 0.5");
        Assert.Equal(new[] { PopupType.BossResult }, manager.ShownPopups.ConvertAll(p => p.TypePopup));

        GUIManager.ShowPopup(PopupType.MiniShop);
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
        GUIManager.InputDisable(first);
        GUIManager.InputDisable(first);
        GUIManager.InputDisable(second);
        GUIManager.InputEnable(second);
        GUIManager.InputEnable(first);
        Assert.False(tk2dUIManager.Instance.InputEnabled);
        GUIManager.InputEnable(first);
        Assert.True(tk2dUIManager.Instance.InputEnabled);

        GUIManager.InputDisable(second);
        SingletonMonoBehaviour<GUIManager>.Instance.InputForceEnable();
        Assert.True(tk2dUIManager.Instance.InputEnabled);
    }

    [Fact]
    public void AShowOrHideCallbackAlwaysComesAlsoWhenImmediateOrCutShort()
    {
        using var game = new TestGame();
        var control = new GameObject("control").AddComponent<GUIControl>();
        var tween = control.gameObject.AddComponent<TweenScale>();
        tween.enabled = false;
        tween.from = Vector3.zero;
        tween.duration = 1f;
        control.TweensData.Add(new GUIControl.TweenData { tween = tween, showDelay = 0.5f });
        var calls = new List<string>();

        control.Show(c => calls.Add("show"));
        game.Session.Wait(1f);
        Assert.True(control.IsAnimating);
        Assert.Equal(0.5f, tween.Factor, 1);
        control.Hide(c => calls.Add("hide"));
        Assert.Equal(new[] { "show" }, calls);
        Assert.True(control.IsHidden && control.IsAnimating);
        game.Session.Wait(1.1f);
        Assert.Equal(new[] { "show", "hide" }, calls);
        Assert.False(control.gameObject.activeSelf);

        control.Hide(c => calls.Add("hidden again"));
        control.Show(c => calls.Add("immediate"), true);
        Assert.Equal(new[] { "show", "hide", "hidden again", "immediate" }, calls);
        Assert.True(control.IsShown && !control.IsAnimating && tween.IsEndStateSet);
        Assert.Equal(Vector3.one, control.transform.localScale);
    }

    [Fact]
    public void TheSlidingMenuSwapsItsContentInPlaceAndItsCloseButtonSlidesItAway()
    {
        using var game = new TestGame();
        var panel = new GameObject("panel");
        panel.SetActive(false);
        var menu = panel.AddComponent<GUISlidingMenu>();
        var upgrade = new GameObject("upgrade");
        var house = new GameObject("house");
        upgrade.transform.SetParent(panel.transform);
        house.transform.SetParent(panel.transform);
        GuiScene.Set(menu, "contents", new List<GUISlidingMenu.ContentInfo>
        {
            new GUISlidingMenu.ContentInfo { type = ShowedContentType.Booster, root = upgrade },
            new GUISlidingMenu.ContentInfo { type = ShowedContentType.Achievements, root = house },
        });
        var tween = panel.AddComponent<TweenPosition>();
        tween.enabled = false;
        tween.duration = 0.3f;
        menu.TweensData.Add(new GUIControl.TweenData { tween = tween });
        panel.SetActive(true);
        menu.HideImmediately();

        var events = new List<string>();
        Action<GUISlidingMenu, ShowedContentType> onShow = (m, t) => events.Add("show " + t), onShowFinish = (m, t) => events.Add("shown " + t);
        Action<GUISlidingMenu> onHideFinish = m => events.Add("hidden");
        Action onClose = () => events.Add("close");
        GUISlidingMenu.OnShow += onShow;
        GUISlidingMenu.OnShowFinish += onShowFinish;
        GUISlidingMenu.OnHideFinish += onHideFinish;
        GUISlidingMenu.OnCloseSlidingMenu += onClose;
        try
        {
            menu.ShowContent(ShowedContentType.Booster);
            Assert.Equal(new[] { "show Booster" }, events);
            game.Session.Wait(0.5f);
            menu.ShowContent(ShowedContentType.Achievements);
            Assert.Equal(new[] { "show Booster", "shown Booster", "show Achievements", "shown Achievements" }, events);
            Assert.True(house.activeSelf && !upgrade.activeSelf);

            game.Run("click closeButton", "wait 0.5");
            Assert.Equal(new[] { "close", "hidden" }, events.GetRange(4, 2));
            Assert.Equal(ShowedContentType.None, menu.CurrentShowedContentType);
            Assert.False(panel.activeSelf || house.activeSelf);
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            GUISlidingMenu.OnShow -= onShow;
            GUISlidingMenu.OnShowFinish -= onShowFinish;
            GUISlidingMenu.OnHideFinish -= onHideFinish;
            GUISlidingMenu.OnCloseSlidingMenu -= onClose;
        }
    }

    [Fact]
    public void ALayouterGivesFixedAndRelativeCellsTheirLengthAndSharesTheRestAmongFlexibleOnes()
    {
        using var game = new TestGame();
        var root = new GameObject("row");
        root.SetActive(false);
        var layouter = root.AddComponent<GUILayouter>();
        var cells = new List<GUILayoutCell>();
        foreach (var (type, size) in new[] { (GUILayoutCellType.FixedSize, 100f), (GUILayoutCellType.Flexible, 0f), (GUILayoutCellType.RelativeFixedSize, 0.25f), (GUILayoutCellType.Flexible, 0f) })
        {
            var cell = new GameObject("cell").AddComponent<GUILayoutCell>();
            cell.transform.SetParent(root.transform);
            GuiScene.Set(cell, "cellType", type);
            cell.FixedSizeValue = size;
            cells.Add(cell);
        }
        var label = new GameObject("label").AddComponent<tk2dTextMesh>();
        label.transform.SetParent(cells[1].transform);
        GuiScene.Set(cells[1], "anchor", AnchorType.Left);
        cells[1].LayoutHandlerObjects.Add(label.gameObject);
        GuiScene.Set(layouter, "cells", cells);
        layouter.OccupiedPixels = new Rect(-200, -20, 400, 40);
        root.SetActive(true);
        game.Session.Step();

        Assert.Equal(new[] { 100f, 100f, 100f, 100f }, cells.ConvertAll(c => c.SizeValue));
        Assert.Equal(new[] { -150f, -50f, 50f, 150f }, cells.ConvertAll(c => c.transform.localPosition.x));
        Assert.Equal(-50f, label.transform.localPosition.x);

        cells[0].SizeValue = 0;
        cells[2].SizeValue = 0;
        layouter.UpdateLayout();
        Assert.Equal(new[] { -100f, 100f }, new[] { cells[1].transform.localPosition.x, cells[3].transform.localPosition.x });
    }
}
