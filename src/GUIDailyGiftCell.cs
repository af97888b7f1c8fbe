/*
 * Fills one cell of the daily gift view. Initialize attaches the cell to a layout cell, gets its
 * look from GiftManager by cell type and day type, and sets the icon, background and day-numbered
 * description. InitializeReward must run after it, because it writes reward text only when that
 * lookup returned data. The reward area is shown only for the current day.
 */
using UnityEngine;

public class GUIDailyGiftCell : MonoBehaviour 
{
    #region Inspector Variables

	[SerializeField]
	private GUILayouter mainLayouter;
	
    [SerializeField]
    private tk2dBaseSprite mainIconSprite;
	
	[SerializeField]
	private tk2dBaseSprite mainBackSprite;
	
	[SerializeField]
	private tk2dTextMesh descriptionLabel;
	
	[SerializeField]
	private GameObject rewardCellRootGameObject;
	
	[SerializeField]
	private tk2dTextMesh[] rewardLabels;
	
	#endregion

	#region Private Variables

	private GiftManager cachedGiftManager;

	private DailyGiftCellInfo currentInfo;

	#endregion

	#region Getter

	public DailyGiftCellInfo CellInfo 
	{
		get
		{
			return currentInfo;
		}
	}

	/// <summary>
	/// Looks up the GiftManager singleton on first use and keeps it for later calls.
	/// </summary>
	private GiftManager CachedGiftManager
	{
		get
		{
			if(cachedGiftManager == null)
			{
				cachedGiftManager = SingletonMonoBehaviour<GiftManager>.Instance;
			}
			return cachedGiftManager;
		}
	}

	#endregion

	#region Public Methods

    public void Initialize(DailyGiftCellType cellType, DailyGiftCellDayType dayType, int dayNumber, GUILayoutCell parentCell)
    {
		// Adds the layouter to the parent's handled objects before reparenting, then centers the
		// cell inside the parent cell.
		parentCell.LayoutHandlerObjects.Add(mainLayouter.gameObject);
        this.transform.parent = parentCell.CachedTransform;
        this.transform.localPosition = Vector3.zero;

		currentInfo = CachedGiftManager.CellInfoByType(cellType, dayType);
		// With no matching info the cell keeps its prefab visuals, and later reward text is not
		// applied.
		if(currentInfo != null)
		{
			mainIconSprite.SetSprite(currentInfo.mainIconSpriteName);
			mainIconSprite.CachedTransform.localScale = currentInfo.mainIconSpriteScale;

			mainBackSprite.color = currentInfo.mainBackColor;

            var localizedDescription		= LocalisationManager.LocalizedStringOrSource(currentInfo.descriptionLabelTextKey);
            // The placeholder is replaced by the day, for example dayNumber 3 turns "%tag_number%"
            // into "3".
            descriptionLabel.text		= localizedDescription.Replace("%tag_number%", dayNumber.ToString());
			descriptionLabel.color		= currentInfo.descriptionLabelColor;

			bool currentObjectActive	= dayType == DailyGiftCellDayType.Current;
			StuffUtility.SetObjectActive(rewardCellRootGameObject, currentObjectActive);
		}
    }

	public void InitializeReward(string rewardText)
	{
		if(currentInfo != null)
		{
			// Every reward label gets the same text.
			for(int i = 0; i < rewardLabels.Length; ++i)
			{
				rewardLabels[i].text = rewardText;
			}
		}
	}

	#endregion
}
