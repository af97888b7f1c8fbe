/*
 * Shows the current level between the previous and next level numbers, and plays a level-up
 * effect. Level-stage events update the display only after a real-time delay, through a coroutine.
 * A progress restore rewrites the numbers at once without the effect. The scale control hides when
 * a sliding menu shows and comes back when one starts hiding, but only after the character_upgrade
 * tutorial is passed.
 */
using System.Collections;
using UnityEngine;

public class GUILevelCounter : MonoBehaviour
{
    [SerializeField] private tk2dTextMesh levelCounter = null;
    [SerializeField] private tk2dTextMesh prevLevelCounter = null;
    [SerializeField] private tk2dTextMesh nextLevelCounter = null;
    [SerializeField] private GUIControl scaleControl = null;

    /// <summary>
    /// Highest value given to SetCount since the last ResetCounter.
    /// </summary>
    private float lastMaxFillvalue;

    [SerializeField] private float levelEffectDelay = 0.6f;

    private void Start()
    {
        // The initial display plays no effect, and the control appears without transition.
        SetLevel(StatisticsManager.Instance.LevelStage, false);
        scaleControl.ShowImmediately();
    }

    private void OnEnable()
    {
        GUISlidingMenu.OnShow += GUISlidingMenu_OnShow;
        GUISlidingMenu.OnHideStart += GUISlidingMenu_OnHideStart ;
        StatisticsManager.OnLevelStageChanged += StatisticsManager_OnLevelStageChanged;
        RestoreProgressPopup.OnProgressRestored += RestoreProgressPopup_OnProgressRestored;
    }

    private void OnDisable()
    {
        GUISlidingMenu.OnShow -= GUISlidingMenu_OnShow;
        GUISlidingMenu.OnHideStart -= GUISlidingMenu_OnHideStart;
        StatisticsManager.OnLevelStageChanged -= StatisticsManager_OnLevelStageChanged;
        RestoreProgressPopup.OnProgressRestored -= RestoreProgressPopup_OnProgressRestored;
    }

    public void ResetCounter()
    {
        lastMaxFillvalue = 0;
    }

    public void SetCount(float countValue)
    {
        // Only larger values are stored, so the value never drops until ResetCounter.
        if (countValue > lastMaxFillvalue)
        {
            lastMaxFillvalue = countValue;
        }
    }

    public void SetLevel(int level, bool playEffect = true)
    {
        levelCounter.text = level.ToString();
        // The effect plays only when asked for and while the control is visible, parented to the
        // level label.
        if (playEffect && !scaleControl.IsHidden)
            ParticleSystemManager.Instance.PlaySystemOnce("FX_Level_up", Vector3.zero, Quaternion.identity, levelCounter.CachedTransform, TransformMode.Local);
        // Clamped so level 0 shows a previous number of 0 rather than -1. Level 5 shows 4, 5 and
        // 6.
        prevLevelCounter.text = Mathf.Max(level - 1, 0).ToString();
        nextLevelCounter.text = (level + 1).ToString();
    }

    private IEnumerator ChangeLevelAfterDelay(float delay, int level)
    {
        // A real-time wait is unaffected by Time.timeScale.
        yield return new WaitForSecondsRealtime(delay);
        SetLevel(level);
    }

    private void GUISlidingMenu_OnHideStart(GUISlidingMenu obj)
    {
        // Until the tutorial is passed, the control stays hidden after the menu closes.
        if (TutorialManager.Instance.IsTutorialPass("character_upgrade"))
        {
            scaleControl.Show();
        }
    }

    private void GUISlidingMenu_OnShow(GUISlidingMenu arg1, ShowedContentType arg2)
    {
        scaleControl.Hide();
    }

    private void StatisticsManager_OnLevelStageChanged(int level)
    {
        // Each change starts its own coroutine, so several changes within the delay each call
        // SetLevel and may each play the effect.
        StartCoroutine(ChangeLevelAfterDelay(levelEffectDelay, level));
    }

    private void RestoreProgressPopup_OnProgressRestored()
    {
        // Same numbers as SetLevel, but with no effect.
        int level = StatisticsManager.Instance.LevelStage;
        levelCounter.text = level.ToString();
        prevLevelCounter.text = Mathf.Max(level - 1, 0).ToString();
        nextLevelCounter.text = (level + 1).ToString();
    }
}
