using UnityEngine;

/// <summary>
/// Holds the fight on the current location (CurrentLevel, made from the level template when the
/// game starts) and the mansion's location (CurrentLevelHouse, made when the house panel first opens).
/// </summary>
public class LevelsManager : SingletonMonoBehaviour<LevelsManager>
{
    [SerializeField]
    private Level levelPrefab;

    private Level currentLevel;
    private Location currentLevelHouse;

    public Level CurrentLevel
    {
        get
        {
            return currentLevel;
        }
    }

    public Location CurrentLevelHouse
    {
        get
        {
            return currentLevelHouse;
        }
    }

    public void CreateLevel()
    {
        if (currentLevel == null)
        {
            currentLevel = Instantiate(levelPrefab);
            currentLevel.name = levelPrefab.name;
        }
    }

    /// <summary>
    /// Shows the mansion's location over the level while the house panel is open, and hides it when
    /// another panel opens; it is made on first showing.
    /// </summary>
    public void CreateLevelHouse(bool isShow)
    {
        if (isShow && currentLevelHouse == null)
        {
            currentLevelHouse = SingletonMonoBehaviour<LocationsManager>.Instance.CreateLocationHouse();
        }
        if (currentLevelHouse != null)
        {
            currentLevelHouse.gameObject.SetActive(isShow);
        }
    }
}
