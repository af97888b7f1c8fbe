/*
 * Grows a progress bar toward the ratio of current to total level progress and labels it with the
 * current level stage. Check sets the target. Update raises the fill by fillSpeed each frame until
 * it reaches the target, and the fill only goes down when it is reset. A stage change or a
 * progress restore first rewrites StatisticsManager's LevelTotalProgress from the current level's
 * dancer generator.
 */
using System;
using UnityEngine;

public class GUICharacterCounterProgressBar : MonoBehaviour {

  #region Variables

  [SerializeField]
  private tk2dProgressBar progressBar;

  [SerializeField]
  private float minFill;
  [SerializeField]
  private tk2dTextMesh levelLabel;

  private float newAmount;
  [SerializeField]
  private float fillSpeed = 0.01f;
  #endregion

  #region Mono

  void Start()
  {
    Check(SingletonMonoBehaviour<StatisticsManager>.Instance.LevelCurrentProgress, SingletonMonoBehaviour<StatisticsManager>.Instance.LevelTotalProgress);
  }

  void OnEnable()
	{
    StatisticsManager.OnLevelProgressChanged += StatisticsManager_OnLevelProgressChanged;
    StatisticsManager.OnLevelStageChanged += StatisticsManager_OnLevelStageChanged;
    RestoreProgressPopup.OnProgressRestored += RestoreProgressPopup_OnProgressRestored;

    // Each enable restarts the bar from minFill, and Update then grows it back toward the target.
    progressBar.fillAmount = minFill;
	}

  void OnDisable()
  {
    StatisticsManager.OnLevelProgressChanged -= StatisticsManager_OnLevelProgressChanged;
    StatisticsManager.OnLevelStageChanged -= StatisticsManager_OnLevelStageChanged;
    RestoreProgressPopup.OnProgressRestored -= RestoreProgressPopup_OnProgressRestored;
  }

  void Update () {
	  // The step is per frame rather than per second, so the speed depends on frame rate. With
	  // target 0.5, fill 0.495 and step 0.01, the fill ends at 0.505.
	  if (newAmount > progressBar.fillAmount) {
      progressBar.fillAmount += fillSpeed;
    }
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
    // A zero max keeps the previous target, but the stage label below still updates. For current 3
    // and max 12 the target is 0.25.
    if (max != 0) //установка загрузки до установки дансеров
    {
      newAmount = Convert.ToSingle(current) / Convert.ToSingle(max);
      // Update never lowers the fill, so zero progress snaps the bar to empty here.
      if (current == 0) 
      {
        progressBar.fillAmount = 0;
      }
    }
    levelLabel.text = SingletonMonoBehaviour<StatisticsManager>.Instance.LevelStage.ToString();
  }
  #endregion

  #region Callbacks Handlers
  void StatisticsManager_OnLevelProgressChanged (int cur, int max)
  {
    Check(cur, max);
  }
  /// <summary>
  /// A stage change is handled the same way as a restore, recomputing the total before refreshing.
  /// </summary>
  void StatisticsManager_OnLevelStageChanged (int stage)
  {
    RestoreProgressPopup_OnProgressRestored();
  }
  private void RestoreProgressPopup_OnProgressRestored()
  {
    // Writes the generator's per-stage dancer-state count into the shared StatisticsManager total,
    // which other listeners also read.
    SingletonMonoBehaviour<StatisticsManager>.Instance.LevelTotalProgress = SingletonMonoBehaviour<LevelsManager>.Instance.CurrentLevel.CachedDancersGenerator.DancerStatesPerLevelStage;
    Check(SingletonMonoBehaviour<StatisticsManager>.Instance.LevelCurrentProgress, SingletonMonoBehaviour<StatisticsManager>.Instance.LevelTotalProgress);
  }
  #endregion
}
