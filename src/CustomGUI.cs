using System;
using UnityEngine;

/// <summary>
/// Raises OnDebugGUI from the engine's OnGUI, so debug panels draw without an OnGUI of their own.
/// </summary>
public class CustomGUI : MonoBehaviour
{
    public static event Action OnDebugGUI;

    private void OnGUI()
    {
        if (OnDebugGUI != null)
        {
            OnDebugGUI();
        }
    }
}
