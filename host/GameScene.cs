using UnityEngine;

/// <summary>
/// Creates the objects of the game's main scene, as the scene file held them: the camera, the
/// managers and the GUI root with its screens.
/// </summary>
public static class GameScene
{
    public static void Build(bool debug)
    {
        new GameObject("Main Camera");
        var managers = new GameObject("Managers");
        managers.AddComponent<Scheduler>();
        foreach (var manager in new[] { "AudioManager", "LocalisationManager" })
            Object.Instantiate(Resources.Load<GameObject>("Managers/" + manager), managers.transform).name = manager;
        if (debug)
        {
            new GameObject("Debug", typeof(CustomGUI));
        }
    }
}
