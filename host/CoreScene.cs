using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using static GuiScene;

/// <summary>
/// The scene's objects of the core play, as the scene file held them: the main camera's controller
/// and fade; the game, level, content, location and notification managers; the tutorials with the
/// finger templates; the game screen and its counters; the settings and restore-progress popups.
/// </summary>
public static class CoreScene
{
    public static void SetUpMainCamera(GameObject mainCamera)
    {
        mainCamera.GetComponent<Camera>().orthographicSize = Screen.height / 2f;
        mainCamera.SetActive(false);
        Set(mainCamera.AddComponent<CameraController>(), "fadeSprite", Sprite(mainCamera, "fade", "fade"));
        mainCamera.SetActive(true);
    }

    /// <summary>Adds the core managers to the (inactive) managers object, and the tutorials.</summary>
    public static void AddManagers(GameObject managers)
    {
        managers.AddComponent<GameManager>();
        var content = GameScene.Inspector(managers.AddComponent<ContentManager>());
        PressInspectorButton(content, "recalculateDancersSkins");
        GameScene.Inspector(managers.AddComponent<LocationsManager>());
        GameScene.Inspector(managers.AddComponent<LevelsManager>());
        managers.AddComponent<NotificationManager>();
        var spawner = managers.AddComponent<DamageLabelSpawner>();
        Set(spawner, "damageLabelPrefab", DamageLabelTemplate());
        Set(spawner, "textSizeIncreasingCoefficient", 1.5f);
        Set(spawner, "basicColor", (Color32)Color.white);
        Set(spawner, "criticalBoosterColor", (Color32)Color.yellow);

        var tutorials = new GameObject("Tutorials");
        tutorials.SetActive(false);
        var tutorialManager = tutorials.AddComponent<TutorialManager>();
        Set(tutorialManager, "fingerPrefab", FingerTemplate("Finger"));
        Set(tutorialManager, "arrowFingerPrefab", FingerTemplate("ArrowFinger"));
        Tutorial<CatFirstTutorial>(tutorials, TutorialKeys.FIRST_CAT);
        Tutorial<TapTutorial>(tutorials, TutorialKeys.TAP);
        Tutorial<SwipeTutorial>(tutorials, TutorialKeys.SWIPE);
        Tutorial<CharacterUpgradeTutorial>(tutorials, TutorialKeys.CHARACTER_UPGRADE);
        Tutorial<HouseTutorial>(tutorials, TutorialKeys.HOUSE);
        tutorials.SetActive(true);
    }

    /// <summary>
    /// The counters of the game screen (coins, the money thrown with the rage meter, the level stage
    /// and its progress), made once the managers they read are awake.
    /// </summary>
    public static void BuildHud()
    {
        var gameScreen = Child(Object.FindObjectOfType<GameScreen>().gameObject, "hud");
        gameScreen.SetActive(false);
        var coins = Child(gameScreen, "coins");
        var coinsPosition = Child(coins, "position");
        var coinsControl = Child(coinsPosition, "control");
        Counter(coins.AddComponent<GUICoinsCounter>(), coinsControl, coinsPosition, "icon_dollar");

        var money = Child(gameScreen, "money");
        var moneyPosition = Child(money, "position");
        var moneyControl = Child(moneyPosition, "control");
        var moneyCounter = money.AddComponent<GUIMoneyCounter>();
        Counter(moneyCounter, moneyControl, moneyPosition, SpriteKeys.BASIC_CASH_SPRITE_NAME);
        var rage = Bar(moneyControl, "rage");
        Set(moneyCounter, "rageBar", rage);
        Set(moneyCounter, "rageBarSprite", Get(rage, "fillSprite"));
        Set(moneyCounter, "rageStickSprite", Sprite(moneyControl, "stick", SpriteKeys.BASIC_RAGE_STICK_NAME));

        var progress = Child(gameScreen, "progress");
        var progressShow = Child(progress, "show");
        var characterCounter = progress.AddComponent<GUICharacterCounter>();
        Set(characterCounter, "counter", Label(progressShow, "counter"));
        Set(characterCounter, "icon", Sprite(progressShow, "icon", "icon_dancer_one"));
        Set(characterCounter, "one", "icon_dancer_one");
        Set(characterCounter, "two", "icon_dancer_two");
        Set(characterCounter, "showControl", progressShow.AddComponent<GUIControl>());

        var bar = Child(gameScreen, "progress_bar");
        var progressBar = bar.AddComponent<GUICharacterCounterProgressBar>();
        Set(progressBar, "progressBar", Bar(bar, "bar"));
        Set(progressBar, "levelLabel", Label(bar, "level"));

        var level = Child(gameScreen, "level");
        var levelScale = Child(level, "scale");
        var levelCounter = level.AddComponent<GUILevelCounter>();
        Set(levelCounter, "levelCounter", Label(levelScale, "current"));
        Set(levelCounter, "prevLevelCounter", Label(levelScale, "previous"));
        Set(levelCounter, "nextLevelCounter", Label(levelScale, "next"));
        Set(levelCounter, "scaleControl", levelScale.AddComponent<GUIControl>());
        gameScreen.SetActive(true);
    }

    /// <summary>
    /// The game screen: the play field (its touches become hits), the dancers' and the boss's health
    /// bars, the boss buttons, the settings, membership and no-ads buttons, the announcers and the
    /// tutorial announcer, the fade, and the places of the tutorial fingers.
    /// </summary>
    public static GUIScreen GameScreen(GameObject root)
    {
        var screen = root.AddComponent<GameScreen>();
        Set(screen, "type", ScreenType.Game);
        var field = Child(root, "play_field");
        field.transform.localPosition = new Vector3(0, 0, 10);
        field.AddComponent<BoxCollider>().size = new Vector3(Screen.width, Screen.height, 1);
        field.AddComponent<GameScreenButton>();
        field.AddComponent<TouchHandler>();

        Set(screen, "settingsButton", HudButton(root, "settings", new Vector3(270, 520)));
        Set(screen, "announcerCompositeInfos", new List<GameScreen.AnnouncerCompositeInfo>
        {
            Announcer(AnnouncerCompositeType.NewLevel, true, 1),
            Announcer(AnnouncerCompositeType.NewLocation, true, 2),
            Announcer(AnnouncerCompositeType.Tap, false, 0),
            Announcer(AnnouncerCompositeType.Swipe, false, 0),
            Announcer(AnnouncerCompositeType.TapToStart, false, 0),
        });
        Set(screen, "leftHealthBar", HealthBar<GUIHealthBar>(root, "left_health"));
        Set(screen, "rightHealthBar", HealthBar<GUIHealthBar>(root, "right_health"));
        var bossBar = HealthBar<GUIBossHealthBar>(root, "boss_health");
        var bossShow = bossBar.transform.Find("show").gameObject;
        Set(bossBar, "timerBar", Bar(bossShow, "timer_bar"));
        Set(bossBar, "timer", Label(bossShow, "timer"));
        Set(screen, "bossHealthBar", bossBar);

        var fade = Sprite(root, "fade", "fade");
        fade.gameObject.SetActive(false);
        var fadeTween = Tween<TweenColor>(fade.gameObject, 0.5f);
        fadeTween.from = Color.clear;
        fadeTween.to = new Color(0, 0, 0, 0.7f);
        Set(screen, "fadeSprite", fade);
        Set(screen, "tweenColor", fadeTween);
        Set(screen, "controlColor", Child(root, "fade_control").AddComponent<GUIControl>());
        Set(screen, "touchBlocker", Child(root, "touch_blocker").AddComponent<BoxCollider>());

        Set(screen, "bossFightButton", ControlledButton(root, "fight", new Vector3(0, -380), screen, "bossFightButtonControl"));
        Set(screen, "bossLeaveButton", ControlledButton(root, "leave", new Vector3(0, -380), screen, "bossLeaveButtonControl"));
        Set(screen, "diamondMembershipButton", ControlledButton(root, "diamond_membership", new Vector3(-270, 520), screen, "diamondMembershipControl"));
        var noAds = Child(root, "no_ads_offer");
        Set(screen, "noAdsControl", noAds.AddComponent<GUIControl>());
        var noAdsButton = ControlledButton(noAds, "no_ads", new Vector3(-270, 420), screen, "noAdsButtonControl");
        Set(screen, "noAdsButton", noAdsButton);
        Set(screen, "noAdsTween", Tween<TweenPosition>(noAdsButton.gameObject, 0.5f));

        // An announcer plays out with its show (GameScreen never hides it): its sprite fades away.
        var announcer = Child(root, "announcer");
        var announcerControl = announcer.AddComponent<GUIControl>();
        Set(screen, "announcerControl", announcerControl);
        var announcerSprite = Sprite(announcer, "sprite", "");
        Set(screen, "announcerSprite", announcerSprite);
        var playOut = Tween<TweenColor>(announcerSprite.gameObject, 1.2f);
        playOut.to = Color.clear;
        announcerControl.TweensData.Add(new GUIControl.TweenData { tween = playOut });
        // The tutorial announcer comes in with its control's show and fades out with the other's.
        var tutorialAnnouncer = Child(root, "tutorial_announcer");
        var tutorialSprite = Sprite(tutorialAnnouncer, "sprite", "");
        var fadeOut = Tween<TweenColor>(tutorialSprite.gameObject, 0.5f);
        fadeOut.to = Color.clear;
        Set(screen, "tutorialAnnouncerSprite", tutorialSprite);
        Set(screen, "tutorialAnnouncerStartMove", tutorialAnnouncer.AddComponent<GUIControl>());
        var finishMove = Child(root, "tutorial_announcer_out").AddComponent<GUIControl>();
        finishMove.TweensData.Add(new GUIControl.TweenData { tween = fadeOut });
        Set(screen, "tutorialAnnouncerFinishMove", finishMove);
        return screen;
    }

    static GameScreen.AnnouncerCompositeInfo Announcer(AnnouncerCompositeType type, bool isFade, int priority) =>
        new GameScreen.AnnouncerCompositeInfo { type = type, spriteName = "announcer_" + type.ToString().ToLowerInvariant(), isFade = isFade, priority = priority };

    /// <summary>A health bar over a character: its fill and health label, shown with its control.</summary>
    static T HealthBar<T>(GameObject parent, string name) where T : GUIHealthBar
    {
        var root = Child(parent, name);
        var show = Child(root, "show");
        var bar = root.AddComponent<T>();
        Set(bar, "showControl", show.AddComponent<GUIControl>());
        Set(bar, "healthBar", Bar(show, "bar"));
        Set(bar, "healthLabel", Label(show, "health"));
        return bar;
    }

    /// <summary>A button under a control of its own (set as the screen's controlField).</summary>
    static tk2dUIItem ControlledButton(GameObject parent, string name, Vector3 position, GameScreen screen, string controlField)
    {
        var control = Child(parent, name + "_control");
        Set(screen, controlField, control.AddComponent<GUIControl>());
        return HudButton(control, name, position);
    }

    static tk2dUIItem HudButton(GameObject parent, string name, Vector3 position)
    {
        var button = GuiScene.Button(parent, name);
        button.transform.localPosition = position;
        button.gameObject.AddComponent<tk2dSprite>().SetSprite("button_" + name);
        return button;
    }

    internal static tk2dProgressBar Bar(GameObject parent, string name)
    {
        var bar = Child(parent, name);
        var fill = bar.AddComponent<tk2dSlicedSprite>();
        fill.SetSprite(name + "_fill");
        var progressBar = bar.AddComponent<tk2dProgressBar>();
        Set(progressBar, "fillSprite", fill);
        return progressBar;
    }

    static T Tween<T>(GameObject target, float duration) where T : Tweener
    {
        var tween = target.AddComponent<T>();
        tween.duration = duration;
        tween.enabled = false;
        return tween;
    }

    /// <summary>A damage number: its label flies up under a control that restarts it.</summary>
    static GUIDamageLabel DamageLabelTemplate()
    {
        var root = EngineLoop.CreatePrefab("DamageLabel");
        var label = root.AddComponent<GUIDamageLabel>();
        var fade = Child(root, "fade");
        Set(label, "fadeControl", fade.AddComponent<GUIControl>());
        Set(label, "label", Label(fade, "damage"));
        return label;
    }

    /// <summary>Settings: sound, music and vibration toggles, restore buttons, terms link.</summary>
    public static GUIPopup SettingsTemplate()
    {
        var root = EngineLoop.CreatePrefab("SettingsPopup");
        var popup = Popup<SettingsPopup>(root, PopupType.Settings);
        Set(popup, "buttonClose", root.transform.Find("close").GetComponent<tk2dUIItem>());
        Set(popup, "spriteOn", "button_on");
        Set(popup, "spriteOff", "button_off");
        Toggle(popup, root, "sound", "buttonSound", "soundButtonSprite", "labelSound");
        Toggle(popup, root, "music", "buttonMusic", "soundMusicSprite", "labelMusic");
        Toggle(popup, root, "vibration", "buttonVibration", "vibrationsSprite", "labelVibrations");
        Toggle(popup, root, "restore_progress", "buttonRestoreProgress", "restoreProgressSprite", null);
        Toggle(popup, root, "restore_purchases", "buttonRestorePurchases", "restoreProgressPurchases", null);
        Set(popup, "buttonTermsAndPrivacy", Button(root, "terms"));
        Set(popup, "cellsToShrinkForNonEEALocation", new GUILayoutCell[0]);
        return popup;
    }

    /// <summary>Restore progress: the device's side (save to the cloud) and the cloud's (load from it).</summary>
    public static GUIPopup RestoreProgressTemplate()
    {
        var root = EngineLoop.CreatePrefab("RestoreProgressPopup");
        var popup = Popup<RestoreProgressPopup>(root, PopupType.RestoreProgress);
        Set(popup, "settings", ProgressSetter(root, "device", false, "save_to_cloud"));
        Set(popup, "iCloud", ProgressSetter(root, "cloud", true, "load_from_cloud"));
        return popup;
    }

    static GUIProgressSetter ProgressSetter(GameObject parent, string name, bool isCloud, string buttonName)
    {
        var side = Child(parent, name);
        var setter = side.AddComponent<GUIProgressSetter>();
        Set(setter, "isCloud", isCloud);
        Set(setter, "levelLabel", Label(side, "level"));
        Set(setter, "houseLevelLabel", Label(side, "house_level"));
        Set(setter, "saveButton", Button(side, buttonName));
        return setter;
    }

    static void Toggle(SettingsPopup popup, GameObject root, string name, string buttonField, string spriteField, string labelField)
    {
        var button = Button(root, name);
        Set(popup, buttonField, button);
        Set(popup, spriteField, button.gameObject.AddComponent<tk2dSprite>());
        if (labelField != null)
            Set(popup, labelField, Label(button.gameObject, "label"));
    }

    static void Counter(GUICounter counter, GameObject control, GameObject position, string icon)
    {
        Set(counter, "iconSprite", Sprite(control, "icon", icon));
        Set(counter, "counter", Label(control, "counter"));
        Set(counter, "control", control.AddComponent<GUIControl>());
        Set(counter, "positionControl", position.AddComponent<GUIControl>());
    }

    /// <summary>A finger: its Spine animations by name, shown and hidden with the object.</summary>
    static GUIFinger FingerTemplate(string name)
    {
        var root = EngineLoop.CreatePrefab(name);
        var finger = root.AddComponent<GUIFinger>();
        foreach (var field in new[] { "tap", "tapWithoutStrips", "tapCut", "tapFrozen", "swipe", "tapDouble", "arrow" })
            Set(finger, field, field);
        Set(finger, "showControl", root.AddComponent<GUIControl>());
        return finger;
    }

    static T Tutorial<T>(GameObject manager, string key) where T : TutorialBase
    {
        var tutorial = Child(manager, key).AddComponent<T>();
        Set(tutorial, "tutorialKey", key);
        return tutorial;
    }

    /// <summary>What an inspector button does: calls the method its string field names.</summary>
    static void PressInspectorButton(Component component, string field)
    {
        var method = (string)component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(component);
        component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(component, null);
    }
}
