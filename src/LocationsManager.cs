/*
 * Creates and swaps the active level scene object and a separate house scene object, both
 * instantiated from serialized prefabs. CreateLocation maps a level stage to a location type
 * through locationsPerLevel, then finds the prefab for that type. The current instance is kept
 * while the type stays the same. It is replaced only when the type changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class LocationsManager : SingletonMonoBehaviour<LocationsManager>
{
    [SerializeField]
    private Location[] locationPrefabs;

    [SerializeField]
    private Location locationHousePrefab;

    [SerializeField]
    private List<LocationType> locationsPerLevel;

    /// <summary>
    /// Holds the one live level location; CreateLocation replaces it and the floor height property
    /// reads it.
    /// </summary>
    private Location currentLocation;
    private Location currentLocationHouse;

    /// <summary>
    /// Returns 0 while no location exists, so callers get a value before the first CreateLocation
    /// call.
    /// </summary>
    public float CurrentLocationFloorYPosition
    {
        get
        {
            float result = 0;

            if (currentLocation != null)
            {
                result = currentLocation.FloorYPosition;
            }

            return result;
        }
    }

    /// <summary>
    /// Returns the existing instance unchanged when the stage maps to the same type. After a
    /// replacement, a missing prefab leaves this null.
    /// </summary>
    public Location CreateLocation(int levelStage)
    {
        LocationType locationType = GenerateCurrentLocationType(levelStage);

        if (currentLocation == null || currentLocation.LocationType != locationType)
        {
            // The achievement is counted only when an earlier location is replaced, not for the
            // first one created.
            if (currentLocation != null)
            {
                currentLocation.DeInitLocation();
                Destroy(currentLocation.gameObject);
                currentLocation = null;

                // register location per level
                SingletonMonoBehaviour<AchievementManager>.Instance.RegisterLocationOpening(1);
            }

            Location locationPrefab = LocationPrefabByType(locationType);
            if (locationPrefab != null)
            {
                currentLocation = Instantiate(locationPrefab);
                currentLocation.InitLocation();
            }
        }

        return currentLocation;
    }

    /// <summary>
    /// Builds the house only once and returns that same instance on later calls; it stays null
    /// without a prefab.
    /// </summary>
    public Location CreateLocationHouse()
    {
        if (currentLocationHouse == null && locationHousePrefab != null)
        {
            currentLocationHouse = Instantiate(locationHousePrefab);
            currentLocationHouse.InitLocation();
        }

        return currentLocationHouse;
    }

    private LocationType GenerateCurrentLocationType(int levelStage)
    {
        // Stage 1 maps to index 0, stages 0 or below clamp to 0, and stages past the list end
        // reuse the last entry. The list needs at least one entry.
        int index = Mathf.Clamp(levelStage - 1, 0, locationsPerLevel.Count - 1);

        return locationsPerLevel[index];
    }

    private Location LocationPrefabByType(LocationType locationType)
    {
        Location result = null;
        if (locationPrefabs != null)
        {
            // The first prefab whose type matches wins, so any later duplicates are ignored.
            for (int i = 0; i < locationPrefabs.Length; i++)
            {
                if (locationPrefabs[i].LocationType == locationType)
                {
                    result = locationPrefabs[i];
                    break;
                }
            }
        }

        if (result == null)
        {
            CustomDebug.LogError("Location prefab with type " + locationType.ToString() + " does not exist!");
        }

        return result;
    }
}
