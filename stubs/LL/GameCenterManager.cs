// Stand-in for the platform's achievements service: each achievement reported is recorded in Reported
// (stand-in only) and logged.
using System.Collections.Generic;
using UnityEngine;

public class GameCenterManager
{
    public static readonly GameCenterManager Instance = new GameCenterManager();

    public readonly List<string> Reported = new List<string>();

    public void ReportAchievementCollected(string achievementID)
    {
        Reported.Add(achievementID);
        Debug.Log("achievement reported: " + achievementID);
    }
}
