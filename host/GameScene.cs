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

        var managers = new GameObject("Managers");
        managers.AddComponent<Scheduler>();
        managers.AddComponent<StatisticsManager>();
        managers.AddComponent<UpgradeManager>();
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Scene/HouseManager").text, managers.AddComponent<HouseManager>());
        managers.AddComponent<BoosterManager>();
        if (debug)
        {
            new GameObject("Debug", typeof(CustomGUI));
        }
    }
}
