using System;
using UnityEngine;

/// <summary>
/// A HUD button for one booster type. A click starts the booster through that type's BoosterChecker,
/// paid in whatever the checker offers; the icon is lit while the booster can be started, and the
/// label shows the run's or the cooldown's time left, else how the offer is paid: "FREE", the
/// boosters held, the gems price, or the way (Video, Sharing, Invite). When the boss's time runs
/// low, the button glows while it can start, until the boss fight ends.
/// </summary>
public class GUIBoosterButton : GUIControl
{
	[SerializeField] private ActionBoosterType boosterType;
	[SerializeField] protected tk2dUIItem button;
	[SerializeField] protected tk2dTextMesh timerLabel;
	[SerializeField] protected tk2dBaseSprite iconBoosterSprite;
	[SpriteName("iconBoosterSprite"), SerializeField] protected string spriteEnable;
	[SpriteName("iconBoosterSprite"), SerializeField] protected string spriteDisable;
	[SerializeField] private GUIButtonGlow buttonGlow;

	private BoosterChecker boosterChecker;

	public ActionBoosterType BoosterType
	{
		get { return boosterType; }
	}

	public void Show(bool immediately)
	{
		Show(null, immediately);
	}

	public void Hide(bool immediately)
	{
		Hide(null, immediately);
	}

	/// <summary>
	/// Finds the scene's checker of this button's type, so the checkers must be on before the
	/// button wakes.
	/// </summary>
	protected virtual void Awake()
	{
		boosterChecker = Array.Find(FindObjectsOfType<BoosterChecker>(), checker => checker.BoosterType == boosterType);
		if (boosterChecker != null)
		{
			boosterChecker.OnTypeChange += BoosterChecker_OnTypeChange;
		}
	}

	protected virtual void Start()
	{
		Initialize();
	}

	public virtual void Initialize()
	{
		Refresh();
	}

	protected virtual void OnEnable()
	{
		button.OnClick += ClickButton;
		BoosterChecker.OnBoosterStart += BoosterChecker_OnBoosterStart;
		BoosterChecker.OnBoosterFinish += BoosterChecker_OnBoosterFinish;
		BoosterChecker.OnBoosterEnable += BoosterChecker_OnBoosterEnable;
		BoosterChecker.OnBoosterDisable += BoosterChecker_OnBoosterDisable;
		GUIBossHealthBar.OnNeedUseBoosters += GUIBossHealthBar_OnNeedUseBoosters;
		Level.OnForcedBossFightAvailable += Level_OnForcedBossFightAvailable;
	}

	protected override void OnDisable()
	{
		button.OnClick -= ClickButton;
		BoosterChecker.OnBoosterStart -= BoosterChecker_OnBoosterStart;
		BoosterChecker.OnBoosterFinish -= BoosterChecker_OnBoosterFinish;
		BoosterChecker.OnBoosterEnable -= BoosterChecker_OnBoosterEnable;
		BoosterChecker.OnBoosterDisable -= BoosterChecker_OnBoosterDisable;
		GUIBossHealthBar.OnNeedUseBoosters -= GUIBossHealthBar_OnNeedUseBoosters;
		Level.OnForcedBossFightAvailable -= Level_OnForcedBossFightAvailable;
		base.OnDisable();
	}

	protected virtual void OnDestroy()
	{
		if (boosterChecker != null)
		{
			boosterChecker.OnTypeChange -= BoosterChecker_OnTypeChange;
		}
	}

	protected virtual void Update()
	{
		if (boosterChecker == null || boosterChecker.BoosterTimer == null)
		{
			return;
		}
		Timer timer = boosterChecker.BoosterTimer.IsStarted ? boosterChecker.BoosterTimer : boosterChecker.CooldownTimer.IsStarted ? boosterChecker.CooldownTimer : null;
		if (timer != null)
		{
			timerLabel.text = StuffUtility.GetTimeString(TimeSpan.FromSeconds(Mathf.Ceil(timer.MaxTime - timer.CurrentTime)), false);
		}
		else if (boosterChecker.CurrentBoosterCurrencyType == BoosterCurrencyType.Free)
		{
			timerLabel.text = LocalisationManager.LocalizedStringOrSource(LocalizationKeys.UI_BUTTON_FREE_LABEL);
		}
		else if (boosterChecker.CurrentBoosterCurrencyType == BoosterCurrencyType.Earned)
		{
			timerLabel.text = StatisticsManager.Instance.GetBoosterCount(boosterType).ToString();
		}
		else if (boosterChecker.CurrentBoosterCurrencyType == BoosterCurrencyType.Gems)
		{
			timerLabel.text = boosterChecker.GemsPrice.ToString();
		}
		else
		{
			timerLabel.text = boosterChecker.CurrentBoosterCurrencyType.ToString();
		}
	}

	/// <summary>
	/// The checker calls back at once for what it can pay on the spot (free, earned, gems); the
	/// booster's own start comes through OnBoosterStart.
	/// </summary>
	protected virtual void ClickButton()
	{
		if (boosterChecker != null)
		{
			boosterChecker.StartBooster(result => Refresh());
		}
	}

	protected virtual void BoosterChecker_OnBoosterStart(ActionBoosterType type)
	{
		if (type == boosterType)
		{
			Refresh();
		}
	}

	protected virtual void BoosterChecker_OnBoosterFinish(ActionBoosterType type)
	{
		if (type == boosterType)
		{
			Refresh();
		}
	}

	protected virtual void BoosterChecker_OnBoosterEnable(ActionBoosterType type)
	{
		if (type == boosterType)
		{
			Refresh();
		}
	}

	protected virtual void BoosterChecker_OnBoosterDisable(ActionBoosterType type)
	{
		if (type == boosterType)
		{
			Refresh();
		}
	}

	private void BoosterChecker_OnTypeChange(BoosterCurrencyType type)
	{
		Refresh();
	}

	private void GUIBossHealthBar_OnNeedUseBoosters()
	{
		if (buttonGlow != null && button.enabled)
		{
			buttonGlow.Play(true);
		}
	}

	private void Level_OnForcedBossFightAvailable(bool isAvailable, bool isStartBossFight)
	{
		if (buttonGlow != null && !isStartBossFight)
		{
			buttonGlow.Stop();
		}
	}

	/// <summary>
	/// The booster can be started while neither its run nor its cooldown is on.
	/// </summary>
	private void Refresh()
	{
		bool isReady = boosterChecker != null && boosterChecker.BoosterTimer != null && !boosterChecker.BoosterTimer.IsStarted && !boosterChecker.CooldownTimer.IsStarted;
		iconBoosterSprite.SetSprite(isReady ? spriteEnable : spriteDisable);
		button.enabled = isReady;
	}
}
