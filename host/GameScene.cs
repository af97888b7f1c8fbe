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
        CoreScene.SetUpMainCamera(mainCamera);

        var guiCamera = new GameObject("GUI Camera", typeof(Camera), typeof(tk2dCamera));
        guiCamera.GetComponent<Camera>().orthographicSize = Screen.height / 2f;
        var uiManager = new GameObject("tk2dUIManager");
        uiManager.SetActive(false);
        uiManager.AddComponent<tk2dUIManager>().UICamera = guiCamera.GetComponent<Camera>();
        uiManager.SetActive(true);
        MenuScene.BoosterCheckers();
        GuiScene.Build(guiCamera);

        // The sound and text services wake first: the managers read them as they wake.
        foreach (var service in new[] { "AudioManager", "LocalisationManager" })
            Object.Instantiate(Resources.Load<GameObject>("Managers/" + service)).name = service;

        // The managers wake once their inspector values (the data files) are in.
        var managers = new GameObject("Managers");
        managers.SetActive(false);
        managers.AddComponent<Scheduler>();
        managers.AddComponent<StatisticsManager>();
        managers.AddComponent<UpgradeManager>();
        Inspector(managers.AddComponent<HouseManager>());
        managers.AddComponent<BoosterManager>();
        managers.AddComponent<AchievementManager>();
        managers.AddComponent<RemoteManager>();
        managers.AddComponent<AdvertisingManager>();
        managers.AddComponent<RateMeManager>();
        managers.AddComponent<InviteManager>();
        managers.AddComponent<SubscribeManager>();
        Inspector(managers.AddComponent<GiftManager>());
        var proposals = Inspector(managers.AddComponent<ProposalManager>());
        GuiScene.Set(proposals, "dailyGiftScreen", guiCamera.GetComponentInChildren<DailyGiftScreen>(true));
        CoreScene.AddManagers(managers);
        managers.SetActive(true);
        CoreScene.BuildHud();
        MenuScene.GameMenu(Object.FindObjectOfType<GameScreen>());

        // The store's products and the subscription's settings, as the scene held them (data files).
        var shop = new GameObject("Shop");
        shop.SetActive(false);
        Inspector(shop.AddComponent<ShopManager>());
        Inspector(shop.AddComponent<SubscriptionManager>());
        shop.SetActive(true);
        if (debug)
        {
            new GameObject("Debug", typeof(CustomGUI), typeof(LLDebugManager), typeof(TestAppodeal));
        }
    }

    /// <summary>Gives a scene component its inspector values from Resources/Scene/(its class).json.</summary>
    public static T Inspector<T>(T component) where T : Component
    {
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Scene/" + typeof(T).Name).text, component);
        return component;
    }
}
