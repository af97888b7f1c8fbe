using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using static GuiScene;

/// <summary>
/// The scene's objects of the core play, as the scene file held them: the main camera's controller
/// and fade; the game, level, content, location and notification managers; the tutorials with the
/// finger templates; the game screen's counters; the settings and restore-progress popups.
/// </summary>
public static class CoreScene
{
    public static void SetUpMainCamera(GameObject mainCamera)
    {
        mainCamera.GetComponent<Camera>().orthographicSize = Screen.height / 2f;
        mainCamera.SetActive(false);
        var fade = Child(mainCamera, "fade").AddComponent<tk2dSprite>();
        fade.SetSprite("fade");
        Set(mainCamera.AddComponent<CameraController>(), "fadeSprite", fade);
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

        var tutorials = new GameObject("Tutorials");
        tutorials.SetActive(false);
        var tutorialManager = tutorials.AddComponent<TutorialManager>();
        Set(tutorialManager, "fingerPrefab", FingerTemplate("Finger"));
        Set(tutorialManager, "arrowFingerPrefab", FingerTemplate("ArrowFinger"));
        Tutorial<CatFirstTutorial>(tutorials, TutorialKeys.FIRST_CAT);
        tutorials.SetActive(true);
    }

    /// <summary>The counters of the game screen: coins, the level stage and its progress.</summary>
    public static void BuildHud()
    {
        var gameScreen = Child(SingletonMonoBehaviour<GUIScreenManager>.Instance.ActiveScreen.gameObject, "hud");
        gameScreen.SetActive(false);
        var coins = Child(gameScreen, "coins");
        var coinsPosition = Child(coins, "position");
        var coinsControl = Child(coinsPosition, "control");
        Counter(coins.AddComponent<GUICoinsCounter>(), coinsControl, coinsPosition, "icon_dollar");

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
        var fill = Child(bar, "fill").AddComponent<tk2dSlicedSprite>();
        fill.SetSprite("progress_fill");
        var fillBar = Child(bar, "bar").AddComponent<tk2dProgressBar>();
        Set(fillBar, "fillSprite", fill);
        Set(progressBar, "progressBar", fillBar);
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

    static tk2dSprite Sprite(GameObject parent, string name, string sprite)
    {
        var result = Child(parent, name).AddComponent<tk2dSprite>();
        result.SetSprite(sprite);
        return result;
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
