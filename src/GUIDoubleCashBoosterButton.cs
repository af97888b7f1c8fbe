/// <summary>
/// Booster button that only displays the double-cash offer timer. Most inherited lifecycle and
/// booster handlers are overridden as empty. Its label and its enabled or disabled icon change only
/// through ProposalManager timer events, which it hears from Awake until OnDestroy.
/// </summary>
public class GUIDoubleCashBoosterButton : GUIBoosterButton 
{
	protected override void Awake()
	{
		// Starts at zero, which shows 00:00:00 with the disabled sprite.
		UpdateTimer(0);
		ProposalManager.OnX2CashTimerStateChanged += ProposalManager_OnX2CashTimerStateChanged;
	}

	protected override void OnDestroy()
	{
		ProposalManager.OnX2CashTimerStateChanged -= ProposalManager_OnX2CashTimerStateChanged;
	}

	protected override void Update ()
	{}

	protected override void OnEnable()
	{}
	
	protected override void OnDisable()
	{}
	
	protected override void Start()
	{}
	
	public override void Initialize()
	{}
	
	public void UpdateTimer(int timeInSeconds)
	{
		// Formats hours:minutes:seconds, for example 3725 gives 01:02:05. Hours do not wrap, so
		// 100 hours or more shows three digits.
		timerLabel.text = string.Format("{0}:{1}:{2}", (timeInSeconds / 3600).ToString("00"), (timeInSeconds / 60 % 60).ToString("00"), (timeInSeconds % 60).ToString("00"));
		iconBoosterSprite.SetSprite(timeInSeconds > 0 ? spriteEnable : spriteDisable);
	}

	protected override void ClickButton()
	{}
	
	protected override void BoosterChecker_OnBoosterDisable(ActionBoosterType type)
	{}
	
	/// <summary>
	/// The enable event is the only booster event that keeps the base behavior.
	/// </summary>
	protected override void BoosterChecker_OnBoosterEnable(ActionBoosterType type)
	{
		base.BoosterChecker_OnBoosterEnable(type);
	}
	
	protected override void BoosterChecker_OnBoosterStart(ActionBoosterType type)
	{}
	
	protected override void BoosterChecker_OnBoosterFinish(ActionBoosterType type)
	{}

	private void ProposalManager_OnX2CashTimerStateChanged(int seconds)
	{
		UpdateTimer(seconds);
	}
}
