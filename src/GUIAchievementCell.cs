using UnityEngine;

/// <summary>
/// Cell of the achievements panel: the achievement's name, what its next level asks, the progress
/// toward it and, while levels reached since the last claim wait, a button that takes their gems.
/// </summary>
public class GUIAchievementCell : GUIContentCell
{
	[SerializeField] private tk2dBaseSprite iconSprite;
	[SerializeField] private tk2dTextMesh nameLabel;
	[SerializeField] private tk2dTextMesh descriptionLabel;
	[SerializeField] private tk2dTextMesh progressLabel;
	[SerializeField] private tk2dUIItem rewardButton;
	[SerializeField] private tk2dTextMesh rewardLabel;

	private Achievement achievement;

	protected override void OnEnable()
	{
		base.OnEnable();
		rewardButton.OnClick += RewardButton_OnClick;
		Achievement.OnUpgrade += Achievement_OnUpgrade;
	}

	protected override void OnDisable()
	{
		rewardButton.OnClick -= RewardButton_OnClick;
		Achievement.OnUpgrade -= Achievement_OnUpgrade;
		base.OnDisable();
	}

	public void Initialize(Achievement achievement)
	{
		this.achievement = achievement;
		iconSprite.SetSprite(achievement.IconName);
		nameLabel.text = achievement.AchievementName;
		Check();
	}

	/// <summary>
	/// Past the last level the complete text stands in for the next level's task.
	/// </summary>
	public override void Check()
	{
		base.Check();
		Achievement.AchievementStep next = achievement.NextRewardStep;
		string progress = ((float)achievement.Progress).GetShortNumber(roundMagnitude: true);
		if (next != null)
		{
			descriptionLabel.text = achievement.AchievementDescription.Replace("%tag_number%", next.count.ToString());
			progressLabel.text = progress + "/" + ((float)next.count).GetShortNumber(roundMagnitude: true);
		}
		else
		{
			descriptionLabel.text = achievement.AchievementCompleteDescription;
			progressLabel.text = progress;
		}
		bool isRewardAvailable = achievement.IsRewardAvailable;
		rewardButton.gameObject.SetObjectActive(isRewardAvailable);
		if (isRewardAvailable)
		{
			rewardLabel.text = LocalisationManager.LocalizedStringOrSource(LocalizationKeys.ACHIEVEMENT_REWARD_LABEL_PREFIX) + achievement.CurrentReward;
		}
	}

	private void RewardButton_OnClick()
	{
		if (IsVisible && achievement.IsRewardAvailable)
		{
			StatisticsManager.Instance.Gems += achievement.GetReward();
			AudioManager.Instance.PlayAudioWithKey("claim");
			Check();
		}
	}

	private void Achievement_OnUpgrade(string achievementKey, int level)
	{
		if (achievementKey == achievement.AchievementKey)
		{
			Check();
		}
	}
}
