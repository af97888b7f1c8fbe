using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The fight on the current location. Each dancer state of the level stage brings one or two
/// dancers (DancersGenerator); hits spend their health and a dancer's death pays coins and, once all
/// of a state are gone, moves the stage's progress. A full progress brings the boss, who has a
/// lifetime: beating him raises the level stage (a new location where the stage calls for one),
/// running out of time or leaving sends the player back to the dancers, with the Fight button to
/// call the boss again.
/// </summary>
public class Level : MonoBehaviour
{
    public static event Action<bool, Vector3, float, LevelState> OnCharacterAppear;
    public static event Action<bool, float, float, LevelState> OnCharacterHealthChanged;
    public static event Action<bool, LevelState> OnCharacterBeganDisappear;
    /// <summary>
    /// Coins paid for a death, with where it happened in the GUI root's space.
    /// </summary>
    public static event Action<Vector3, float> OnCoinsReceived;
    public static event Action<int> OnDancersPerLevelStateChanged;
    /// <summary>
    /// Whether a boss fight is available, and whether it is going on now.
    /// </summary>
    public static event Action<bool, bool> OnForcedBossFightAvailable;
    public static event Action<bool, float, float> OnBossLifetimeChanged;
    public static event Action<AnnouncerCompositeType> OnNeedShowAnnouncer;
    public static event Action<LocationType> OnLocationChange;
    public static event Action<Vector3, float> OnMoneyRainDamageApply;

    [SerializeField] private float bossLifetime = 30f;
    [SerializeField] private float additionalBossTime = 15f;
    [SerializeField] private Vector3 leftDancerPosition = new Vector3(-150f, 0f, 0f);
    [SerializeField] private Vector3 rightDancerPosition = new Vector3(150f, 0f, 0f);
    [SerializeField] private Vector3 centerDancerPosition = Vector3.zero;
    [SerializeField] private Vector3 catPosition = new Vector3(-220f, 0f, 0f);
    [SerializeField] private float healthBarHeight = 320f;
    [SerializeField] private float announcerTime = 2.5f;
    [SerializeField] private DeathHands deathHandsPrefab;

    private DancersGenerator cachedDancersGenerator;
    private LevelState levelState = LevelState.WaitingForStart;
    private Location location;
    private Rapper rapper;
    private Cat subscriptionCat;
    private readonly Dancer[] dancers = new Dancer[2];
    private bool isUniqueOnScreen;
    private bool isBossCalled;
    private int dancerState;

    public DancersGenerator CachedDancersGenerator
    {
        get
        {
            if (cachedDancersGenerator == null)
            {
                cachedDancersGenerator = GetComponent<DancersGenerator>();
            }
            return cachedDancersGenerator;
        }
    }

    public bool IsBossDancers
    {
        get { return levelState == LevelState.BossDancers; }
    }

    private StatisticsManager Stats
    {
        get { return SingletonMonoBehaviour<StatisticsManager>.Instance; }
    }

    private void OnEnable()
    {
        TouchHandler.OnTap += TouchHandler_OnHit;
        TouchHandler.OnSwipe += TouchHandler_OnHit;
        TouchHandler.OnHoldTap += TouchHandler_OnHit;
        GameScreen.OnBossFightButtonClick += BossFightButtonClick;
        GameScreen.OnCompositeAnnouncerShowFinish += GameScreen_OnCompositeAnnouncerShowFinish;
        RestoreProgressPopup.OnProgressRestored += Reload;
        HouseManager.OnProgressReset += Reload;
    }

    private void OnDisable()
    {
        TouchHandler.OnTap -= TouchHandler_OnHit;
        TouchHandler.OnSwipe -= TouchHandler_OnHit;
        TouchHandler.OnHoldTap -= TouchHandler_OnHit;
        GameScreen.OnBossFightButtonClick -= BossFightButtonClick;
        GameScreen.OnCompositeAnnouncerShowFinish -= GameScreen_OnCompositeAnnouncerShowFinish;
        RestoreProgressPopup.OnProgressRestored -= Reload;
        HouseManager.OnProgressReset -= Reload;
    }

    private void Start()
    {
        CachedDancersGenerator.InitializeGenerator();
        Begin();
        rapper = SingletonMonoBehaviour<ContentManager>.Instance.CreateRapper(CharacterType.Rapper);
        rapper.name = CharacterType.Rapper.ToString();
        rapper.transform.SetParent(transform, false);
        rapper.transform.position = location.RapperPositionTransform.position;
        rapper.InitCharacter(false, Stats.LevelStage);
        CheckOfCreatingSubscriptionCat();
    }

    private void Update()
    {
        float deltaTime = Time.deltaTime;
        if (subscriptionCat != null)
        {
            subscriptionCat.UpdateCharacter(deltaTime);
        }

        Dancer boss = dancers[0];
        if (levelState == LevelState.BossDancers && boss != null && boss.IsActive)
        {
            boss.UpdateCharacter(deltaTime);
            if (OnBossLifetimeChanged != null)
            {
                OnBossLifetimeChanged(true, boss.RemainLifetime, boss.Lifetime);
            }
            if (boss.RemainLifetime <= 0f)
            {
                LeaveBossFight();
            }
        }
    }

    /// <summary>
    /// The subscription cat stays beside the rapper while the subscription is active.
    /// </summary>
    public void CheckOfCreatingSubscriptionCat()
    {
        bool isActive = SingletonMonoBehaviour<SubscriptionManager>.Instance.IsSubscriptionActive;
        if (isActive && subscriptionCat == null)
        {
            subscriptionCat = SingletonMonoBehaviour<ContentManager>.Instance.CreateSubscriptionCat(CharacterType.SubscriptionCat);
            if (subscriptionCat != null)
            {
                subscriptionCat.transform.SetParent(transform, false);
                subscriptionCat.transform.position = location.transform.position + catPosition;
                subscriptionCat.InitCharacter(false, Stats.LevelStage);
                subscriptionCat.OnAttack += Cat_OnAttack;
            }
        }
        else if (!isActive && subscriptionCat != null)
        {
            Destroy(subscriptionCat.gameObject);
            subscriptionCat = null;
        }
    }

    /// <summary>
    /// The Fight button calls the boss: the dancers on the stage leave and he comes. During the
    /// fight the same event (the Leave button) takes the player back to the dancers.
    /// </summary>
    public void BossFightButtonClick()
    {
        if (levelState == LevelState.BossDancers)
        {
            LeaveBossFight();
        }
        else if (levelState == LevelState.UsualDancers && Stats.IsBossUnlocked && !isBossCalled)
        {
            isBossCalled = true;
            for (int i = 0; i < dancers.Length; i++)
            {
                Dancer dancer = dancers[i];
                if (dancer != null && dancer.IsActive)
                {
                    Disappear(dancer, false, NextDancers);
                }
            }
        }
    }

    /// <summary>
    /// A hit at a screen point: the dancer on that side takes it, or the other one when that side
    /// has none.
    /// </summary>
    private void TouchHandler_OnHit(Vector2 screenPosition, float damage, bool isCritical)
    {
        Dancer target = Target(screenPosition.x < Screen.width / 2f);
        if (target != null)
        {
            if (rapper != null)
            {
                rapper.ThrowMoney();
            }
            Damage(target, damage);
        }
    }

    private Dancer Target(bool isLeft)
    {
        if (levelState != LevelState.UsualDancers && levelState != LevelState.BossDancers)
        {
            return null;
        }
        Dancer preferred = dancers[isLeft ? 0 : 1];
        if (preferred != null && preferred.IsActive)
        {
            return preferred;
        }
        Dancer other = dancers[isLeft ? 1 : 0];
        return other != null && other.IsActive ? other : null;
    }

    private void Damage(Dancer dancer, float damage)
    {
        dancer.ApplyDamage(damage);
        if (OnCharacterHealthChanged != null)
        {
            OnCharacterHealthChanged(dancer == dancers[0], dancer.Health, dancer.TotalHealth, levelState);
        }
        if (dancer.Health <= 0f)
        {
            Kill(dancer);
        }
    }

    /// <summary>
    /// A beaten dancer pays its coins at once and the hands (coloured for the location) take her;
    /// the state moves on when her death has played.
    /// </summary>
    private void Kill(Dancer dancer)
    {
        bool isBoss = levelState == LevelState.BossDancers;
        DeathHands hands = SingletonMonoBehaviour<PoolManager>.Instance.PoolForObject(deathHandsPrefab.gameObject).Pop().GetComponent<DeathHands>();
        hands.CachedTransform.position = dancer.transform.position;
        hands.SetColorScheme(location.LocationType);
        hands.PlayAnimation(dancer.IsFlipped);
        if (OnCoinsReceived != null)
        {
            OnCoinsReceived(GuiPosition(dancer.transform.position), CachedDancersGenerator.GetCoinsForDeathInfo(dancer.CharacterType));
        }

        AchievementManager achievements = SingletonMonoBehaviour<AchievementManager>.Instance;
        if (isBoss)
        {
            levelState = LevelState.Finish;
            Stats.KilledBossesCount++;
            achievements.RegisterBossVictory(1);
            Disappear(dancer, true, NextLevelStage, LevelState.BossDancers);
        }
        else
        {
            Stats.KilledGirlsCount++;
            if (isUniqueOnScreen)
            {
                achievements.RegisterFunnyVictory(1);
            }
            else
            {
                achievements.RegisterStandardVictory(1);
            }
            Disappear(dancer, true, NextDancers);
        }
    }

    private void Disappear(Dancer dancer, bool isDeath, Action onAllGone, LevelState state = LevelState.UsualDancers)
    {
        if (OnCharacterBeganDisappear != null)
        {
            OnCharacterBeganDisappear(dancer == dancers[0], state);
        }
        dancer.Disappear(isDeath, () =>
        {
            int index = Array.IndexOf(dancers, dancer);
            if (index >= 0)
            {
                dancers[index] = null;
                Destroy(dancer.gameObject);
                if (dancers[0] == null && dancers[1] == null)
                {
                    onAllGone();
                }
            }
        });
    }

    /// <summary>
    /// All dancers of a state are gone: the progress moves on (its first filling calls the boss)
    /// and the next state's dancers come, or the boss if he was called.
    /// </summary>
    private void NextDancers()
    {
        int total = CachedDancersGenerator.DancerStatesPerLevelStage;
        dancerState = (dancerState + 1) % total;
        if (Stats.LevelCurrentProgress < total)
        {
            Stats.LevelCurrentProgress++;
            if (Stats.LevelCurrentProgress >= total)
            {
                Stats.IsBossUnlocked = true;
                isBossCalled = true;
            }
        }

        if (isBossCalled)
        {
            SpawnBoss();
        }
        else
        {
            SpawnDancers();
        }
    }

    private void SpawnDancers()
    {
        levelState = LevelState.UsualDancers;
        CharacterType left;
        CharacterType right;
        CachedDancersGenerator.DancersByLevelState(LevelState.UsualDancers, dancerState, out left, out right, out isUniqueOnScreen);
        if (right == CharacterType.None)
        {
            dancers[0] = CreateDancer(left, true, centerDancerPosition, 0f);
        }
        else
        {
            dancers[0] = CreateDancer(left, true, leftDancerPosition, 0f);
            dancers[1] = CreateDancer(right, false, rightDancerPosition, 0f);
        }
    }

    /// <summary>
    /// The boss has the level's boss lifetime, and the additional time when the player has it.
    /// </summary>
    private void SpawnBoss()
    {
        isBossCalled = false;
        levelState = LevelState.BossDancers;
        CharacterType boss;
        CharacterType none;
        bool isUnique;
        CachedDancersGenerator.DancersByLevelState(LevelState.BossDancers, 0, out boss, out none, out isUnique);
        float lifetime = bossLifetime + (CustomPlayerPrefs.GetBool(GamePrefs.ADDITIONAL_BOSS_TIME_KEY) ? additionalBossTime : 0f);
        dancers[0] = CreateDancer(boss, true, centerDancerPosition, lifetime);
        if (OnForcedBossFightAvailable != null)
        {
            OnForcedBossFightAvailable(true, true);
        }
    }

    private Dancer CreateDancer(CharacterType type, bool isLeft, Vector3 position, float lifetime)
    {
        ContentManager.DancerSkins skins = SingletonMonoBehaviour<ContentManager>.Instance.GetDancerSkins(type);
        if (skins == null || skins.skins.Count == 0 || skins.skins[0].dancerPrefab == null)
        {
            return null;
        }
        int levelStage = Stats.LevelStage;
        Dancer dancer = Instantiate(skins.skins[0].dancerPrefab, transform);
        dancer.name = type.ToString();
        dancer.transform.position = location.transform.position + position;
        dancer.SetHealth(CachedDancersGenerator.CalculateMoneyForDeath(levelStage, type));
        dancer.InitCharacter(!isLeft, levelStage, lifetime);
        if (OnCharacterAppear != null)
        {
            OnCharacterAppear(isLeft, dancer.transform.position + Vector3.up * healthBarHeight, dancer.TotalHealth, levelState);
        }
        return dancer;
    }

    /// <summary>
    /// The boss leaves (time out, or the Leave button) and the dancers come back, with the Fight
    /// button to call him again.
    /// </summary>
    private void LeaveBossFight()
    {
        if (levelState == LevelState.BossDancers && dancers[0] != null)
        {
            levelState = LevelState.WaitingForStart;
            Disappear(dancers[0], false, () =>
            {
                if (OnForcedBossFightAvailable != null)
                {
                    OnForcedBossFightAvailable(true, false);
                }
                SpawnDancers();
            }, LevelState.BossDancers);
        }
    }

    /// <summary>
    /// The boss is beaten: the level stage rises with its progress at zero and newly drawn dancers
    /// (the new ones among them from LevelForNewGirls on), the location changes where the stage
    /// calls for another, and the dancers come once the announcer has shown.
    /// </summary>
    private void NextLevelStage()
    {
        levelState = LevelState.WaitingAnnouncer;
        Stats.IsBossUnlocked = false;
        if (OnForcedBossFightAvailable != null)
        {
            OnForcedBossFightAvailable(false, false);
        }
        Stats.LevelCurrentProgress = 0;
        Stats.LevelStage++;
        if (Stats.LevelStage >= CachedDancersGenerator.LevelForNewGirls)
        {
            Stats.IsNeedSpawnNewGirls = true;
        }
        CachedDancersGenerator.RegenerateDancers();
        Stats.LevelTotalProgress = CachedDancersGenerator.DancerStatesPerLevelStage;
        dancerState = 0;
        RaiseDancersPerLevelStateChanged();
        bool isNewLocation = ChangeLocation();
        if (OnNeedShowAnnouncer != null)
        {
            OnNeedShowAnnouncer(isNewLocation ? AnnouncerCompositeType.NewLocation : AnnouncerCompositeType.NewLevel);
        }
        StartCoroutine(SpawnDancersAfterDelay(announcerTime));
    }

    private IEnumerator SpawnDancersAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        SpawnDancers();
    }

    /// <summary>
    /// Sets the level up for the stored stage and progress and brings the first dancers.
    /// </summary>
    private void Begin()
    {
        int total = CachedDancersGenerator.DancerStatesPerLevelStage;
        Stats.LevelTotalProgress = total;
        if (Stats.LevelCurrentProgress >= total)
        {
            Stats.IsBossUnlocked = true;
        }
        ChangeLocation();
        RaiseDancersPerLevelStateChanged();
        dancerState = Stats.LevelCurrentProgress % total;
        if (OnForcedBossFightAvailable != null)
        {
            OnForcedBossFightAvailable(Stats.IsBossUnlocked, false);
        }
        SpawnDancers();
    }

    /// <summary>
    /// The progress was restored or reset: the dancers on the stage go at once and the level begins
    /// again from the stored stage.
    /// </summary>
    private void Reload()
    {
        StopAllCoroutines();
        for (int i = 0; i < dancers.Length; i++)
        {
            if (dancers[i] != null)
            {
                Destroy(dancers[i].gameObject);
                dancers[i] = null;
            }
        }
        isBossCalled = false;
        CachedDancersGenerator.RegenerateDancers();
        Begin();
        if (rapper != null)
        {
            rapper.transform.position = location.RapperPositionTransform.position;
        }
    }

    /// <summary>
    /// Places the location of the current stage; true when it replaced another one.
    /// </summary>
    private bool ChangeLocation()
    {
        LocationType previous = location != null ? location.LocationType : LocationType.None;
        location = SingletonMonoBehaviour<LocationsManager>.Instance.CreateLocation(Stats.LevelStage);
        if (location.LocationType == previous)
        {
            return false;
        }
        if (rapper != null)
        {
            rapper.transform.position = location.RapperPositionTransform.position;
        }
        if (OnLocationChange != null)
        {
            OnLocationChange(location.LocationType);
        }
        return previous != LocationType.None;
    }

    private void RaiseDancersPerLevelStateChanged()
    {
        if (OnDancersPerLevelStateChanged != null)
        {
            OnDancersPerLevelStateChanged(CachedDancersGenerator.DancersPerDancerState);
        }
    }

    /// <summary>
    /// The cat's hit, with its damage number in the cat's colour over the dancer.
    /// </summary>
    private void Cat_OnAttack(Cat cat)
    {
        Dancer target = Target(true);
        if (target != null)
        {
            float damage = cat.Damage;
            // Placed under the GUI camera as the play field's hits are (GameScreenButton).
            Vector3 position = ScreenPosition(target.transform.position + Vector3.up * healthBarHeight / 2f) * GUIManager.GUIScale;
            position.z = 5f;
            SingletonMonoBehaviour<DamageLabelSpawner>.Instance.SpawnDamage(position, GUIManager.GUICamera.ScreenCamera.transform, damage.GetShortNumber(roundMagnitude: true), false, true);
            Damage(target, damage);
        }
    }

    /// <summary>
    /// Money rain, once its announcer is done, hits the dancers for the booster's time at random
    /// points of its area, each hit a share of the dancer's health. (The money gun, Shoot, fires
    /// through the player's holds: TouchHandler.)
    /// </summary>
    private void GameScreen_OnCompositeAnnouncerShowFinish(AnnouncerCompositeType type)
    {
        if (type == AnnouncerCompositeType.MakeItRain)
        {
            StartCoroutine(MoneyRain(SingletonMonoBehaviour<BoosterManager>.Instance.BoosterMoneyRain));
        }
    }

    private IEnumerator MoneyRain(BoosterMoneyRain booster)
    {
        float interval = 1f / booster.DamageLabelsPerSecond;
        for (float time = 0f; time < booster.SecDuration; time += interval)
        {
            yield return new WaitForSeconds(interval);
            Vector2 position = new Vector2(
                Screen.width * UnityEngine.Random.Range(booster.MoneyRainDamageLabelRelativePositionLeft, booster.MoneyRainDamageLabelRelativePositionRight),
                Screen.height * UnityEngine.Random.Range(booster.MoneyRainDamageLabelRelativePositionBottom, booster.MoneyRainDamageLabelRelativePositionTop));
            Dancer target = Target(position.x < Screen.width / 2f);
            if (target != null)
            {
                float damage = target.TotalHealth * booster.HealthPercent;
                if (OnMoneyRainDamageApply != null)
                {
                    OnMoneyRainDamageApply(position, damage);
                }
                Damage(target, damage);
            }
        }
    }

    /// <summary>
    /// A world point seen by the main camera, in the GUI root's space.
    /// </summary>
    private static Vector3 GuiPosition(Vector3 worldPosition)
    {
        Vector3 gui = GUIManager.GUICamera.ScreenCamera.ScreenToWorldPoint(ScreenPosition(worldPosition));
        return gui - SingletonMonoBehaviour<GUIManager>.Instance.transform.position;
    }

    private static Vector3 ScreenPosition(Vector3 worldPosition)
    {
        return SingletonMonoBehaviour<CameraController>.Instance.CachedMainCamera.ScreenCamera.WorldToScreenPoint(worldPosition);
    }
}
