/*
 * Shows a boss's remaining lifetime as a fill bar and a time string, and raises the static
 * OnNeedUseBoosters event once when the remaining share falls to the inherited
 * timePercentForBoosterShine threshold while the inherited IsHalfLifeSpent flag is false.
 */
using System;
using UnityEngine;

/// <summary>
/// GUIHealthBar implementation for boss minigame
/// </summary>
public class GUIBossHealthBar : GUIHealthBar
{
  #region Events
  public static event Action OnNeedUseBoosters;
  #endregion

  #region Variables
  [SerializeField]
  private tk2dProgressBar timerBar;
  [SerializeField]
  private tk2dTextMesh timer;

  private TimeSpan bossLifeTime;
  private bool isBoostersEventSended = false;
  #endregion

  #region Poroperties
  /// <summary>
  /// Public setter lets other code clear the once-only latch so the booster event can fire again.
  /// </summary>
  public bool IsBoostersEventSended
  {
    get { return isBoostersEventSended; }
    set { isBoostersEventSended = value; }
  }
  #endregion

  #region Public
  public void SetTime(float totalLifetime, float remainLifetime)
  {
    timerBar.fillAmount = remainLifetime / totalLifetime;
    timer.text = StuffUtility.GetTimeString(TimeSpan.FromSeconds(remainLifetime), false);

    // With total 60 and remaining 15 the fill is 0.25; the event fires only if 0.25 is at or below
    // the threshold, and since the latch is set only when a subscriber exists, a later subscriber
    // can still receive it.
    if (((remainLifetime / totalLifetime) <= timePercentForBoosterShine) &&
      !IsHalfLifeSpent && !IsBoostersEventSended && GUIBossHealthBar.OnNeedUseBoosters != null)
    {
      IsBoostersEventSended = true;

      if (GUIBossHealthBar.OnNeedUseBoosters != null)
      {
        GUIBossHealthBar.OnNeedUseBoosters();
      }
    }
  }
  #endregion
}
