using System.Collections.Generic;
using System.Text.Json;
using Spine.Unity;
using UnityEngine;
using static GuiScene;

/// <summary>
/// The scene's objects of the menus, as the scene file held them: the booster checkers, the HUD's
/// booster buttons, the sliding panel with its cell templates, the prestige and subscription popups.
/// </summary>
public static class MenuScene
{
    /// <summary>
    /// A checker per booster a HUD button starts, on before the buttons wake and the game loads (their
    /// inspector values from Resources/Scene/BoosterChecker.json).
    /// </summary>
    public static void BoosterCheckers()
    {
        var boosters = new GameObject("Boosters");
        boosters.SetActive(false);
        foreach (var values in JsonDocument.Parse(Resources.Load<TextAsset>("Scene/BoosterChecker").text).RootElement.EnumerateArray())
            JsonUtility.FromJsonOverwrite(values.GetRawText(), boosters.AddComponent<BoosterChecker>());
        boosters.SetActive(true);
    }

    /// <summary>
    /// The HUD's booster buttons in a column on the right, one per booster a checker starts, each with
    /// its glow (the x2 cash one shows its time left).
    /// </summary>
    public static void BoosterButtons(GameObject screen)
    {
        var boosters = Child(screen, "Boosters");
        boosters.transform.localPosition = new Vector3(270, 300);
        BoosterButton<GUIAutotapButton>(boosters, ActionBoosterType.Autotap);
        BoosterButton<GUIBoosterButton>(boosters, ActionBoosterType.MoneyRain);
        BoosterButton<GUIBoosterButton>(boosters, ActionBoosterType.GoldenBucks);
        BoosterButton<GUIDoubleCashBoosterButton>(boosters, ActionBoosterType.IncreasedCash);
    }

    static void BoosterButton<T>(GameObject parent, ActionBoosterType type) where T : GUIBoosterButton
    {
        var button = Button(parent, type.ToString());
        button.transform.localPosition = new Vector3(0, -100 * parent.transform.childCount + 100);
        var booster = button.gameObject.AddComponent<T>();
        Set(booster, "boosterType", type);
        Set(booster, "button", button);
        Set(booster, "iconBoosterSprite", Sprite(button.gameObject, "icon"));
        Set(booster, "spriteEnable", "booster_" + type);
        Set(booster, "spriteDisable", "booster_" + type + "_off");
        Set(booster, "timerLabel", Label(button.gameObject, "timer"));
        var glow = Sprite(button.gameObject, "glow");
        var glowAnimation = glow.gameObject.AddComponent<SkeletonAnimation>();
        glowAnimation.skeletonDataAsset = Resources.Load<SkeletonDataAsset>("Spine/ButtonGlow");
        var buttonGlow = glow.gameObject.AddComponent<GUIButtonGlow>();
        Set(buttonGlow, "glowAnimation", glowAnimation);
        Set(buttonGlow, "nameAnimationGlow", "glow");
        Set(buttonGlow, "nameEventGlow", "glow");
        Set(buttonGlow, "spriteGlow", glow);
        Set(buttonGlow, "playOnAwake", false);
        Set(booster, "buttonGlow", buttonGlow);
    }

    /// <summary>
    /// The panel the bottom menu slides up over the game screen, hidden until then: a root per content
    /// and the templates of the cells it fills them with.
    /// </summary>
    public static void SlidingMenu(GameObject screen)
    {
        var panel = Child(screen, "Sliding Menu");
        panel.SetActive(false);
        var menu = panel.AddComponent<GUISlidingMenu>();
        var contents = new List<GUISlidingMenu.ContentInfo>();
        foreach (var type in new[] { ShowedContentType.Upgrade, ShowedContentType.House, ShowedContentType.Booster, ShowedContentType.Achievements })
            contents.Add(new GUISlidingMenu.ContentInfo { type = type, root = Child(panel, type.ToString()) });
        Set(menu, "contents", contents);
        Set(menu, "closeButton", Button(panel, "close"));
        Set(menu, "upgradeCellTemplate", UpgradeCellTemplate());
        Set(menu, "houseUpgradeCellTemplate", HouseUpgradeCellTemplate());
        Set(menu, "boosterCellTemplate", BoosterCellTemplate());
        Set(menu, "achievementCellTemplate", AchievementCellTemplate());
        var tween = panel.AddComponent<TweenPosition>();
        tween.from = new Vector3(0, -Screen.height, 0);
        tween.duration = 0.3f;
        tween.enabled = false;
        menu.TweensData.Add(new GUIControl.TweenData { tween = tween });
    }

    /// <summary>An upgrade: its level, what it gives, its price; holding buy repeats the purchase ever faster.</summary>
    static GUIUpgradeCell UpgradeCellTemplate()
    {
        var root = EngineLoop.CreatePrefab("UpgradeCell");
        var cell = root.AddComponent<GUIUpgradeCell>();
        var buy = MenuCell(cell, root);
        Set(cell, "nameLabel", Label(root, "name"));
        var level = Label(root, "level");
        Set(cell, "upgradeLabel", level);
        Set(cell, "labelLevel", level.transform);
        var fresh = Child(root, "new");
        Set(cell, "newControl", fresh.AddComponent<GUIControl>());
        Set(cell, "skeletonAnimation", fresh.AddComponent<SkeletonAnimation>());
        Set(cell, "idleAnimation", "new");
        Set(cell, "scaleLevelControl", level.gameObject.AddComponent<GUIControl>());
        Set(cell, "coinsButtonSprite", buy.gameObject.AddComponent<tk2dSprite>());
        Set(cell, "enableButton", "button_buy");
        Set(cell, "disableButton", "button_buy_off");
        Set(cell, "maxIntervalBetweenPurchases", 0.4f);
        Set(cell, "reductionOfTime", 0.05f);
        Set(cell, "minIntervalBetweenPurchases", 0.1f);
        var progress = Child(root, "progress");
        Set(cell, "progressBarTransform", progress.transform);
        Set(cell, "progressBar", CoreScene.Bar(progress, "bar"));
        return cell;
    }

    /// <summary>A shop content: its name, what it gives and its price in gems or money, bought with a tap.</summary>
    static GUIBoosterCell BoosterCellTemplate()
    {
        var root = EngineLoop.CreatePrefab("BoosterCell");
        var cell = root.AddComponent<GUIBoosterCell>();
        var buy = MenuCell(cell, root);
        Set(cell, "nameLabel", Label(root, "name"));
        var get = Button(root, "get");
        Set(cell, "getButton", get);
        Set(cell, "getButtonLabel", Label(get.gameObject, "label"));
        Set(cell, "gemsButtonSprite", buy.gameObject.AddComponent<tk2dSprite>());
        Set(cell, "enableButton", "button_buy");
        Set(cell, "disableButton", "button_buy_off");
        Set(cell, "isPressAvailable", false);
        return cell;
    }

    /// <summary>What the shop and upgrade cells share: icon, description, the buy buttons with their prices.</summary>
    static tk2dUIItem MenuCell(GUIMenuCell cell, GameObject root)
    {
        Set(cell, "iconSprite", Sprite(root, "icon"));
        Set(cell, "labelDescription", Label(root, "description"));
        var buy = Button(root, "buy");
        Set(cell, "buyCoinsButton", buy);
        Set(cell, "coinsPriceLabel", Label(buy.gameObject, "price"));
        Set(cell, "currencyIconSprite", Sprite(buy.gameObject, "currency"));
        Set(cell, "spriteCoins", "icon_coins");
        Set(cell, "spriteGems", "icon_gems");
        var buyReal = Button(root, "buy real");
        Set(cell, "buyRealButton", buyReal);
        var price = Label(buyReal.gameObject, "price");
        Set(cell, "priceLabel", price.gameObject.AddComponent<GUILabelPrice>());
        Set(cell, "completeButton", Sprite(root, "complete", "button_complete").transform);
        return buy;
    }

    /// <summary>A mansion upgrade: buy for prestige, short of prestige, fully upgraded or not yet open.</summary>
    static GUIHouseUpgradeCell HouseUpgradeCellTemplate()
    {
        var root = EngineLoop.CreatePrefab("HouseUpgradeCell");
        var cell = root.AddComponent<GUIHouseUpgradeCell>();
        Set(cell, "iconSprite", Sprite(root, "icon"));
        Set(cell, "nameLabel", Label(root, "name"));
        Set(cell, "labelDescription", Label(root, "description"));
        var buy = Button(root, "buy");
        Set(cell, "buyButtonObject", buy.gameObject);
        Set(cell, "buyButton", buy);
        Set(cell, "priceLabel", Label(buy.gameObject, "price"));
        var needPrestige = Sprite(root, "need prestige", "button_buy_off");
        Set(cell, "needPrestigeObject", needPrestige.gameObject);
        Set(cell, "needPrestigePriceLabel", Label(needPrestige.gameObject, "price"));
        Set(cell, "fullyUpgradedObject", Sprite(root, "complete", "button_complete").gameObject);
        Set(cell, "unavailableObject", Sprite(root, "locked", "icon_lock").gameObject);
        Set(cell, "newAnimation", Sprite(root, "new", "label_new").gameObject);
        var level = Label(root, "level");
        Set(cell, "levelObject", level.gameObject);
        Set(cell, "levelLabel", level);
        var progress = Child(root, "progress");
        Set(cell, "progressBarRoot", progress);
        Set(cell, "progressBarLabel", Label(progress, "multiplier"));
        return cell;
    }

    /// <summary>An achievement: its task, its progress and the button that takes its gems.</summary>
    static GUIAchievementCell AchievementCellTemplate()
    {
        var root = EngineLoop.CreatePrefab("AchievementCell");
        var cell = root.AddComponent<GUIAchievementCell>();
        Set(cell, "iconSprite", Sprite(root, "icon"));
        Set(cell, "nameLabel", Label(root, "name"));
        Set(cell, "descriptionLabel", Label(root, "description"));
        Set(cell, "progressLabel", Label(root, "progress"));
        var reward = Button(root, "reward");
        Set(cell, "rewardButton", reward);
        Set(cell, "rewardLabel", Label(reward.gameObject, "label"));
        return cell;
    }

    /// <summary>
    /// The bottom menu: its four buttons (upgrades, mansion, boosters, achievements) that open the sliding
    /// panel, the prestige (reset) button with its shine and bounce, and the controls the menu shows and
    /// hides around the panel (the HUD's coins and level bars, the membership button).
    /// </summary>
    public static void GameMenu(GameScreen screen)
    {
        var root = Child(screen.gameObject, "Menu");
        root.SetActive(false);
        var menu = root.AddComponent<GUIGameMenu>();
        var buttons = Child(root, "buttons");
        buttons.transform.localPosition = new Vector3(0, -520);
        Set(menu, "menuControl", buttons.AddComponent<GUIControl>());
        var colors = new List<ColorScheme>();
        var fields = new[] { "reputationButton", "houseButton", "boostersButton", "achievementsButton" };
        var types = new[] { ShowedContentType.Upgrade, ShowedContentType.House, ShowedContentType.Booster, ShowedContentType.Achievements };
        var tints = new[] { new Color(0.2f, 0.6f, 1f), new Color(0.9f, 0.7f, 0.2f), new Color(0.6f, 0.3f, 0.9f), new Color(0.3f, 0.8f, 0.3f) };
        for (int i = 0; i < types.Length; i++)
        {
            var button = Button(buttons, types[i].ToString().ToLowerInvariant());
            button.transform.localPosition = new Vector3(-240 + 160 * i, 0);
            var menuButton = button.gameObject.AddComponent<GUIMenuButton>();
            Set(menuButton, "button", button);
            Set(menuButton, "lockObject", Sprite(button.gameObject, "lock", "icon_lock").gameObject);
            Set(menuButton, "selectSprite", Sprite(button.gameObject, "select"));
            var badge = Sprite(button.gameObject, "badge", "icon_badge").gameObject;
            badge.SetActive(false);
            Set(menuButton, "badge", badge);
            Set(menu, fields[i], menuButton);
            colors.Add(new ColorScheme { contentType = types[i], buttonColor = tints[i], headerColor = tints[i], backColor = tints[i] * 0.5f });
        }
        Set(menu, "colorSchemes", colors);
        Set(menu, "slidingMenu", screen.GetComponentInChildren<GUISlidingMenu>(true));
        Set(menu, "boosterButtons", new List<GUIBoosterButton>(screen.GetComponentsInChildren<GUIBoosterButton>(true)));

        Set(menu, "houseControl", Child(root, "house_control").AddComponent<GUIControl>());
        // The prestige button stays in sight on the game screen and over the mansion panel, where
        // the mansion tutorial points at it.
        var reputation = Child(root, "reputation_control");
        reputation.transform.localPosition = new Vector3(-240, 420);
        Set(menu, "reputationControl", reputation.AddComponent<GUIControl>());
        var prestige = Button(reputation, "prestige");
        Set(menu, "prestigeButton", prestige);
        Set(menu, "prestigeButtonSprite", Child(prestige.gameObject, "back").AddComponent<tk2dSlicedSprite>());
        Set(menu, "prestigeButtonLabel", Label(prestige.gameObject, "label"));
        Set(menu, "shineAnimation", Sprite(prestige.gameObject, "shine", "prestige_shine").gameObject);
        var bounce = prestige.gameObject.AddComponent<TweenScale>();
        bounce.to = new Vector3(1.1f, 1.1f, 1f);
        bounce.duration = 0.3f;
        bounce.enabled = false;
        Set(menu, "prestigeButtonTween", bounce);
        Set(menu, "prestigeFingerTransform", Child(prestige.gameObject, "finger").transform);
        Set(menu, "diamondMembershipControl", Get(screen, "diamondMembershipControl"));
        var hud = screen.transform.Find("hud").gameObject;
        Set(menu, "coinsBarControl", hud.transform.Find("coins").gameObject.AddComponent<GUIControl>());
        Set(menu, "levelsBarControl", hud.transform.Find("progress_bar").gameObject.AddComponent<GUIControl>());
        root.SetActive(true);
    }

    /// <summary>The prestige a reset pays and the button that confirms it.</summary>
    public static GUIPopup PrestigeTemplate()
    {
        var root = EngineLoop.CreatePrefab("PrestigePopup");
        var popup = Popup<PrestigePopup>(root, PopupType.Prestige);
        Set(popup, "resetButton", Button(root, "reset"));
        Set(popup, "prestigeLabel", Label(root, "prestige"));
        return popup;
    }

    /// <summary>
    /// The weekly plan as its free trial (or as a plan when the store offers no trial), the monthly and
    /// yearly plans, each with its price or a loading mark until the store has it, and the legal links.
    /// </summary>
    public static GUIPopup SubscriptionTemplate(string name, PopupType type)
    {
        var root = EngineLoop.CreatePrefab(name);
        var popup = Popup<AutoRenewableSubscriptionPopup>(root, type);
        var trial = Plan(root, popup, "trial", "tryForFree");
        Set(popup, "trialLabel", Label(trial, "label"));
        Set(popup, "trialButtonWeeklyPriceLabel", Label(trial, "weekly"));
        foreach (var plan in new[] { "week", "month", "year" })
            Plan(root, popup, plan, plan);
        LegalLinks(root, popup);
        return popup;
    }

    /// <summary>The weekly plan's offer with its price, the legal links and restore purchases.</summary>
    public static GUIPopup SubscriptionStartTemplate()
    {
        var root = EngineLoop.CreatePrefab("AutoRenewableSubscriptionStartPopup");
        var popup = Popup<AutoRenewableSubscriptionStartPopup>(root, PopupType.AutoRenewableSubscriptionFoolishStart);
        Set(popup, "priceScrollLabel", Label(root, "text"));
        var trial = Button(root, "trial");
        Set(popup, "trialButton", trial);
        Set(popup, "priceButtonLabel", Label(trial.gameObject, "label"));
        LegalLinks(root, popup);
        Set(popup, "restorePurchaseButton", Button(root, "restore"));
        return popup;
    }

    /// <summary>The subscriber's coins and gems of the days owed and the button that takes them.</summary>
    public static GUIPopup SubscriptionRewardTemplate()
    {
        var root = EngineLoop.CreatePrefab("AutoRenewableSubscriptionRewardPopup");
        var popup = Popup<AutoRenewableSubscriptionRewardPopup>(root, PopupType.AutoRenewableSubscriptionReward);
        Set(popup, "claimButton", Button(root, "claim"));
        Set(popup, "coinsLabel", Label(root, "coins"));
        Set(popup, "gemsLabel", Label(root, "gems"));
        return popup;
    }

    static GameObject Plan(GameObject root, GUIPopup popup, string name, string field)
    {
        var button = Button(root, name);
        Set(popup, name + "Button", button);
        var price = Child(button.gameObject, "price");
        Set(popup, field + "PriceRoot", price);
        Set(popup, field + "PriceLabel", Label(price, "label"));
        var loading = Label(button.gameObject, "loading");
        loading.text = "...";
        Set(popup, field + "LoadingRoot", loading.gameObject);
        return button.gameObject;
    }

    static void LegalLinks(GameObject root, GUIPopup popup)
    {
        Set(popup, "AutoRenewableSubscriptionButton", new[] { Button(root, "subscription terms") });
        Set(popup, "PrivacyPolicyButton", new[] { Button(root, "privacy policy") });
        Set(popup, "TermsOfUseButton", new[] { Button(root, "terms of use") });
    }
}
