/*
 * Keeps the serialized list of Achievement components in a ScriptableSingleton asset. Achievements
 * returns that same list object, so changing it changes the stored list.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementsList : ScriptableSingleton<AchievementsList> {
    [SerializeField]
    private List<Achievement> achievements = new List<Achievement>();

    public List<Achievement> Achievements {
        get {
            return achievements;
        }
    }
}
