/*
 * Shows level progress as "current/max" and swaps an icon sprite by the dancers-per-level state.
 * It also controls a panel that is hidden until the "swipe" tutorial is passed and is shown on the
 * first coin reward. Event handlers are subscribed in OnEnable and removed in OnDisable, and Start
 * pulls the initial values from StatisticsManager.
 */
using UnityEngine;

public class GUICharacterCounter : MonoBehaviour
{
  #region Variables
  [SerializeField]
  private tk2dTextMesh counter;
  [SerializeField]
  private tk2dBaseSprite icon;
  [SerializeField, SpriteName("icon")]
  private string one;
  [SerializeField, SpriteName("icon")]
  private string two;
  [SerializeField]
  private GUIControl showControl;
  #endregion

  #region Mono
  private void Start()
  {
    // Progress events only report changes, so the current values are read directly once at start.
    Check(SingletonMonoBehaviour<StatisticsManager>.Instance.LevelCurrentProgress,
      SingletonMonoBehaviour<StatisticsManager>.Instance.LevelTotalProgress);

    if (SingletonMonoBehaviour<TutorialManager>.Instance.IsTutorialPass("swipe"))
    {
      showControl.ShowImmediately();
    }
    else
    {
      showControl.HideImmediately();
    }
  }
  private void OnEnable()
  {
    StatisticsManager.OnLevelProgressChanged += StatisticsManager_OnLevelProgressChanged;
    Level.OnDancersPerLevelStateChanged += Level_OnDancersPerLevelStateChanged;
    RestoreProgressPopup.OnProgressRestored += RestoreProgressPopup_OnProgressRestored;
    Level.OnCoinsReceived += Level_OnCoinsReceived;
  }
  private void OnDisable()
  {
    StatisticsManager.OnLevelProgressChanged -= StatisticsManager_OnLevelProgressChanged;
    Level.OnDancersPerLevelStateChanged -= Level_OnDancersPerLevelStateChanged;
    RestoreProgressPopup.OnProgressRestored -= RestoreProgressPopup_OnProgressRestored;
    Level.OnCoinsReceived -= Level_OnCoinsReceived;
  }
  #endregion

  #region Public
  /// <summary>
  /// Updates GUI elements according to game state
  /// </summary>
  /// <param name="current">Current progress.</param>
  /// <param name="max">Maximum progres.</param>
  public void Check(int current, int max)
  {
    // For current 3 and max 10 the text becomes "3/10".
    counter.text = string.Format("{0}/{1}", current.ToString(), max.ToString());
  }
  #endregion

  #region Callbacks Handlers
  /// <summary>
  /// Any coin reward reveals a still-hidden panel, for example when the tutorial was not passed at
  /// start.
  /// </summary>
  private void Level_OnCoinsReceived(Vector3 arg1, float arg2)
  {
    if (showControl.IsHidden)
    {
      showControl.Show();
    }
  }
  private void StatisticsManager_OnLevelProgressChanged(int cur, int max)
  {
    Check(cur, max);
  }
  private void Level_OnDancersPerLevelStateChanged(int obj)
  {
    // Only states 1 and 2 map to sprites; any other value leaves the icon unchanged.
    switch (obj)
    {
      case 1:
        icon.SetSprite(one);
        break;
      case 2:
        icon.SetSprite(two);
        break;
    }
  }
  /// <summary>
  /// After a restore, the values are re-read from StatisticsManager instead of taken from event
  /// arguments.
  /// </summary>
  private void RestoreProgressPopup_OnProgressRestored()
  {
    Check(SingletonMonoBehaviour<StatisticsManager>.Instance.LevelCurrentProgress,
      SingletonMonoBehaviour<StatisticsManager>.Instance.LevelTotalProgress);
  }
  #endregion
}
