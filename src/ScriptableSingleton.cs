using UnityEngine;

/// <summary>
/// A data asset the game holds once: Instance loads it from Resources by its class name.
/// </summary>
public class ScriptableSingleton<T> : ScriptableObject where T : ScriptableObject
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load<T>(typeof(T).Name);
                if (instance == null)
                {
                    CustomDebug.LogError("asset " + typeof(T).Name + " not found in Resources");
                    instance = CreateInstance<T>();
                }
            }
            return instance;
        }
    }
}
