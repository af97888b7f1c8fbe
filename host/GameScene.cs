using UnityEngine;

/// <summary>
/// Creates the objects of the game's main scene, as the scene file held them: the cameras, the
/// managers and the GUI root with its screens.
/// </summary>
public static class GameScene
{
    public static void Build(bool debug)
    {
        // The project's sorting layers, bottom first (the engine's project settings).
        SortingLayer.Define(GameSortingLayers.BACKGROUND, GameSortingLayers.DEFAULT, GameSortingLayers.RAPPER,
            GameSortingLayers.GROUND_UNDER, GameSortingLayers.GROUND, GameSortingLayers.DANCERS, GameSortingLayers.DANCERS_UPPER,
            GameSortingLayers.UI, GameSortingLayers.GUI_SCREEN_UNDER, GameSortingLayers.GUI_SCREEN, GameSortingLayers.GUI_SCREEN_UPPER,
            GameSortingLayers.GUI_POPUP_UNDER, GameSortingLayers.GUI_POPUP, GameSortingLayers.GUI_POPUP_UPPER);
        var mainCamera = new GameObject("Main Camera", typeof(Camera), typeof(tk2dCamera));
        mainCamera.tag = "MainCamera";

        var guiCamera = new GameObject("GUI Camera", typeof(Camera), typeof(tk2dCamera));
        guiCamera.GetComponent<Camera>().orthographicSize = Screen.height / 2f;
        var uiManager = new GameObject("tk2dUIManager");
        uiManager.SetActive(false);
        uiManager.AddComponent<tk2dUIManager>().UICamera = guiCamera.GetComponent<Camera>();
        uiManager.SetActive(true);
        GuiScene.Build(guiCamera);

        // The managers wake once their inspector values (the data files) are in.
        var managers = new GameObject("Managers");
        managers.SetActive(false);
        managers.AddComponent<Scheduler>();
        managers.AddComponent<StatisticsManager>();
        managers.AddComponent<AchievementManager>();
        managers.AddComponent<RemoteManager>();
        managers.AddComponent<AdvertisingManager>();
        managers.AddComponent<RateMeManager>();
        managers.AddComponent<InviteManager>();
        managers.AddComponent<SubscribeManager>();
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("GiftManager").text, managers.AddComponent<GiftManager>());
        foreach (var manager in new[] { "AudioManager", "LocalisationManager" })
            Object.Instantiate(Resources.Load<GameObject>("Managers/" + manager), managers.transform).name = manager;
        managers.SetActive(true);

        // The store's products and the subscription's settings, as the scene held them (data files).
        var shop = new GameObject("Shop");
        shop.SetActive(false);
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("ShopManager").text, shop.AddComponent<ShopManager>());
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("SubscriptionManager").text, shop.AddComponent<SubscriptionManager>());
        shop.SetActive(true);
        if (debug)
        {
            new GameObject("Debug", typeof(CustomGUI), typeof(LLDebugManager), typeof(TestAppodeal));
        }
    }
}
