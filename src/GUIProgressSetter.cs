using System;
using UnityEngine;

/// <summary>
/// One side of the restore-progress popup: the device's progress or the cloud's. It shows that
/// side's level and house level, and its button copies that side's whole progress to the other side
/// (the device's up to the cloud, the cloud's down to the device). A side with no saved progress, or
/// a cloud nobody is signed in to, offers nothing.
/// </summary>
public class GUIProgressSetter : MonoBehaviour
{
    [SerializeField] private bool isCloud;
    [SerializeField] private tk2dTextMesh levelLabel;
    [SerializeField] private tk2dTextMesh houseLevelLabel;
    [SerializeField] private tk2dUIItem saveButton;

    private ProgressSetter progressSetter;

    public event Action OnSaveProgress;

    private void OnEnable()
    {
        saveButton.OnClick += SaveButton_OnClick;
        Refresh();
    }

    private void OnDisable()
    {
        saveButton.OnClick -= SaveButton_OnClick;
    }

    public void Refresh()
    {
        ProgressSaver device = new StatisticsProgressSaver();
        ProgressSaver cloud = new ICloudProgressSaver();
        ProgressSaver loader = isCloud ? cloud : device;
        ProgressSaver saver = isCloud ? device : cloud;

        bool isAvailable = loader.IsActive && saver.IsActive && loader.IsProgressAvailable
            && (!isCloud || loader.GetBool(ProgressSaver.SAVE_PROGRESS_KEY));
        progressSetter = isAvailable ? ProgressSetter.Create(saver, loader) : null;

        levelLabel.gameObject.SetActive(isAvailable);
        houseLevelLabel.gameObject.SetActive(isAvailable);
        saveButton.gameObject.SetActive(isAvailable);
        if (isAvailable)
        {
            progressSetter.CollectUserProgress();
            levelLabel.text = LocalisationManager.LocalizedStringOrSource(LocalizationKeys.UI_RESTORE_PROGRESS_POPUP_LEVEL) + progressSetter.LevelCount;
            houseLevelLabel.text = LocalisationManager.LocalizedStringOrSource(LocalizationKeys.UI_RESTORE_PROGRESS_POPUP_HOUSE_LEVEL) + progressSetter.LevelHouseCount;
        }
    }

    private void SaveButton_OnClick()
    {
        progressSetter.OnProgressSave += ProgressSetter_OnProgressSave;
        progressSetter.CollectAllProgress();
        progressSetter.SaveProgress();
    }

    private void ProgressSetter_OnProgressSave()
    {
        progressSetter.OnProgressSave -= ProgressSetter_OnProgressSave;
        if (OnSaveProgress != null)
        {
            OnSaveProgress();
        }
    }
}
