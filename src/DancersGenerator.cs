/*
 * Builds and saves the sequence of dancer character types shown in each level stage, and works out
 * the coin rewards for killing dancers. RegenerateDancers walks dancersOrder, asks
 * GenerateDifferentDancers for one or two dancers per state, and stores the flat list in player
 * prefs; DancersByLevelState later reads that list by state number. The Standard, Fat and Ideal
 * kinds each draw from their own saved pool of unused characters, and a pool is refilled from the
 * skin lists built by FillCharactersLists when it runs out. A saved countdown now and then
 * replaces a regular state with a unique dancer. FillCharactersLists must run before any pool
 * reset, and Awake runs it first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class DancersGenerator : MonoBehaviour
{
    /// <summary>
    /// Kind of dancer wanted for a state; each value has its own unused pool and its own prefs key.
    /// </summary>
    public enum DancersType
    {
        Standard,
        Fat,
        Ideal
    }

    /// <summary>
    /// Category that CalculateMoneyForDeath uses to pick a multiplier list; None is what gets
    /// matched when a character belongs to no group.
    /// </summary>
    public enum DancersTypeForHealth
    {
        None = 0,
        Standard = 1,
        Fat = 2,
        Ideal = 3,
        Unique = 4,
        Boss = 5
    }

    /// <summary>
    /// Category that GetCoinsForLevelStage uses to pick a reward multiplier.
    /// </summary>
    public enum DancerTypeForReward
    {
        None,
        Standart = 1,
        Unique = 2,
        Boss = 3
    }

    [Serializable]
    public struct DancerRewardInfoByType
    {
        public DancerTypeForReward dancerType;
        public float rewardMultiplier;
    }

    /// <summary>
    /// GetCoinsForLevelStage takes the last entry whose jumpLevel is at or below the stage, so
    /// entries are expected in ascending jumpLevel order.
    /// </summary>
    [Serializable]
    public struct DancerRewardInfo
    {
        public int jumpLevel;
        public float defaultReward;
        /// <summary>
        /// Applied once for each stage past jumpLevel, so it compounds on top of the type
        /// multiplier.
        /// </summary>
        public float rewardNextLevelmultiplier;
        public List<DancerRewardInfoByType> dancersInfos;
    }

    [Serializable]
    public struct DancersByType
    {
        public DancersTypeForHealth dancerType;
        public List<CharacterType> characters;
    }

    [Serializable]
    public struct DancerHealtInfoByType
    {
        public DancersTypeForHealth dancerType;
        /// <summary>
        /// One multiplier per stage; stages past the end of the list reuse its last value.
        /// </summary>
        public List<float> moneyForDeathMultiplierForLevel;
    }

    /// <summary>
    /// Dancer kind for each state within a level stage; its count is the number of states per
    /// stage.
    /// </summary>
    [SerializeField]
    private List<DancersType> dancersOrder;
    /// <summary>
    /// Dancers shown per state, indexed by level stage minus one; Awake clamps each entry to 1 or
    /// 2.
    /// </summary>
    [SerializeField]
    private List<int> dancersCountPerLevelStage;
    /// <summary>
    /// Boss characters, taken in turn by level stage.
    /// </summary>
    [SerializeField]
    private List<CharacterType> bossDancersTypes;
    /// <summary>
    /// Range for the unique countdown; Random.Range with ints excludes the upper bound, so the
    /// defaults give 8 to 13.
    /// </summary>
    [SerializeField]
    private int minDancerStatesBeforeUnique = 8;
    [SerializeField]
    private int maxDancerStatesBeforeUnique = 14;
    [SerializeField]
    private int levelForTwerkGirls = 8;
    [SerializeField]
    private int levelForNewGirls = 8;
    [SerializeField]
    private int danceLevel = 5;

    [Header("Dancers Rewards")]
    [SerializeField]
    private DancerRewardInfo[] dancersRewardsInfo;

    [Header("Health")]
    [SerializeField]
    private DancersByType[] dancersByTypesInfo;

    [SerializeField]
    private DancerHealtInfoByType[] moneyForDeathMultiplierForLevel;

    /// <summary>
    /// Character pools that FillCharactersLists rebuilds from the ContentManager skins.
    /// </summary>
    private List<CharacterType> funnyDancersTypes = new List<CharacterType>();
    private List<CharacterType> standardDancersTypes = new List<CharacterType>();
    private List<CharacterType> fatDancersTypes  = new List<CharacterType>();
    private List<CharacterType> idealDancersTypes  = new List<CharacterType>();
    private List<CharacterType> uniqueDancersTypes  = new List<CharacterType>();

    /// <summary>
    /// Cached copy of the saved list: two consecutive entries per state when two dancers are shown,
    /// one otherwise.
    /// </summary>
    private List<CharacterType> generatedDancers;

    public int DanceLevel
    {
        get
        {
            return danceLevel;
        }
    }

    public int LevelForTwerkGirls
    {
        get
        {
            return levelForTwerkGirls;
        }
    }

    public int LevelForNewGirls
    {
        get
        {
            return levelForNewGirls;
        }
    }

    public int DancerStatesPerLevelStage
    {
        get
        {
            return dancersOrder.Count;
        }
    }

    /// <summary>
    /// Number of states the stored list covers; for example, 12 entries at two per state gives 6.
    /// </summary>
    public int GeneratedDancersCount
    {
        get
        {
            return GeneratedDancers.Count / DancersPerDancerState;
        }
    }

    /// <summary>
    /// Stage 1 reads entry 0; stages past the end of the list reuse the last entry, and stage 0 or
    /// below also reads entry 0.
    /// </summary>
    public int DancersPerDancerState
    {
        get
        {
            int gameStage = SingletonMonoBehaviour<StatisticsManager>.Instance.LevelStage;
            int index = Mathf.Clamp(gameStage - 1, 0, dancersCountPerLevelStage.Count - 1);
            return dancersCountPerLevelStage[index];
        }
    }

    /// <summary>
    /// Application version at which the unused pools were last reset.
    /// </summary>
    private string UnusedDancersApplicationVersion
    {
        get
        {
            return CustomPlayerPrefs.GetString("unused_dancers_application_version", string.Empty);
        }
        set
        {
            CustomPlayerPrefs.SetString("unused_dancers_application_version", value);
        }
    }

    /// <summary>
    /// Loads on first read: it deserializes the saved list, or generates a new one when nothing is
    /// saved. The setter keeps the field and the prefs in step.
    /// </summary>
    private List<CharacterType> GeneratedDancers
    {
        get
        {
            if (generatedDancers == null)
            {
                string generatedDancersString = CustomPlayerPrefs.GetString("generated_dancers", string.Empty);
                if (string.IsNullOrEmpty(generatedDancersString))
                {
                    RegenerateDancers();
                }
                else
                {
                    generatedDancers = Json.Deserialize<List<CharacterType>>(generatedDancersString);
                }
            }

            return generatedDancers;
        }
        set
        {
            generatedDancers = value;
            CustomPlayerPrefs.SetString("generated_dancers", Json.Serialize(value));
        }
    }

    /// <summary>
    /// Countdown of states left before a unique dancer appears. The default of -10 marks "not
    /// saved", and any value below -5 is treated the same way and replaced by a fresh random count.
    /// That count is saved only when the setter runs.
    /// </summary>
    private int DancerStatesBeforeUnique
    {
        get
        {
            int dancersBeforeUnique = CustomPlayerPrefs.GetInt("dancer_states_before_unique", -10);
            if (dancersBeforeUnique < -5)
            {
                dancersBeforeUnique = UnityEngine.Random.Range(minDancerStatesBeforeUnique, maxDancerStatesBeforeUnique);
            }

            return dancersBeforeUnique;
        }
        set
        {
            CustomPlayerPrefs.SetInt("dancer_states_before_unique", value, false);
        }
    }

    /// <summary>
    /// Clamping here keeps DancersPerDancerState at 1 or 2.
    /// </summary>
    private void Awake()
    {
        FillCharactersLists();
        for (int i = 0; i < dancersCountPerLevelStage.Count; i++)
        {
            dancersCountPerLevelStage[i] = Mathf.Clamp(dancersCountPerLevelStage[i], 1, 2);
        }
    }

    /// <summary>
    /// Resets the three unused pools to the full skin lists once per application version, so a new
    /// build starts with pools holding its current skins. This relies on Awake having filled those
    /// lists first.
    /// </summary>
    public void InitializeGenerator()
    {
        if (UnusedDancersApplicationVersion != Application.version)
        {
            UnusedDancersApplicationVersion = Application.version;

            ResetUnusedDancers(DancersType.Standard);
            ResetUnusedDancers(DancersType.Fat);
            ResetUnusedDancers(DancersType.Ideal);
        }
    }

    /// <summary>
    /// For usual states it reads the pair stored at index dancersPerState × dancerState; with two
    /// per state, state 3 uses entries 6 and 7. A unique dancer shown with no partner sets
    /// isUniqueCharacterOnScreen. Boss states pick from bossDancersTypes, and any other state gets
    /// None for both dancers.
    /// </summary>
    public void DancersByLevelState(LevelState levelState, int dancerState, out CharacterType leftDancer, out CharacterType rightDancer, out bool isUniqueCharacterOnScreen)
    {
        isUniqueCharacterOnScreen = false;

        if (levelState == LevelState.UsualDancers)
        {
            int dancersPerDancerState = DancersPerDancerState;
            int dancerStateToIndex = dancersPerDancerState * dancerState;
            // A state that yielded no dancer adds no entry, so later states can run past the end;
            // the index is clamped to the last entry instead of throwing.
            if (dancerStateToIndex >= GeneratedDancers.Count)
            {
                CustomDebug.LogWarning("Something wrong with dancers generation");
                dancerStateToIndex = GeneratedDancers.Count - 1;
            }
            
            leftDancer = GeneratedDancers[dancerStateToIndex];
            if (dancersPerDancerState > 1)
            {
                if (dancerStateToIndex + 1 >= GeneratedDancers.Count)
                {
                    CustomDebug.LogWarning("Something wrong with dancers generation 2");
                    // Steps back one so the pair read is the last two entries.
                    dancerStateToIndex = GeneratedDancers.Count - 2;
                }
                
                rightDancer = GeneratedDancers[dancerStateToIndex + 1];
            }
            else
            {
                rightDancer = CharacterType.None;
            }

            if (uniqueDancersTypes.Contains(leftDancer) && rightDancer == CharacterType.None)
            {
                isUniqueCharacterOnScreen = true;
            }
        }    
        else if (levelState == LevelState.BossDancers)
        {
            // Turns the stage into a zero-based index and wraps it, so with 3 bosses, stage 5 uses
            // index 1.
            int levelStage = SingletonMonoBehaviour<StatisticsManager>.Instance.LevelStage - 1;
            levelStage = levelStage % bossDancersTypes.Count;
            leftDancer = bossDancersTypes[levelStage];
            rightDancer = CharacterType.None;
        }
        else
        {
            leftDancer = CharacterType.None;
            rightDancer = CharacterType.None;
        }
    }

    /// <summary>
    /// Rebuilds the lists first so newly allowed skins can appear, then generates one group of
    /// entries per dancersOrder slot and saves the result through the GeneratedDancers setter. Each
    /// call also moves the unique countdown forward and takes characters from the unused pools.
    /// </summary>
    public void RegenerateDancers()
    {
        FillCharactersLists();

        int generatedDancersCount = DancersPerDancerState;
        List<CharacterType> generatedDancers = new List<CharacterType>(dancersOrder.Count * generatedDancersCount);
        for (int i = 0; i < dancersOrder.Count; i++)
        {
            CharacterType leftDancer;
            CharacterType rightDancer;
            GenerateDifferentDancers(out leftDancer, out rightDancer, dancersOrder[i], generatedDancersCount);
            // A state that yields no left dancer adds nothing; a unique dancer keeps its pair's
            // second entry empty (None) when two per state are expected.
            if (leftDancer != CharacterType.None)
            {
                generatedDancers.Add(leftDancer);
                if (generatedDancersCount > 1)
                {
                    generatedDancers.Add(rightDancer);
                }
            }
        }

        GeneratedDancers = generatedDancers;
    }

    /// <summary>
    /// Unique membership is checked before boss, so a character in both lists is rewarded as
    /// unique; anything else counts as standard.
    /// </summary>
    public float GetCoinsForDeathInfo(CharacterType characterType)
    {
        float coinsForDeath = 0;

        DancerTypeForReward dancerTypeForReward = DancerTypeForReward.None;

        if (uniqueDancersTypes.Contains(characterType))
        {
            dancerTypeForReward = DancerTypeForReward.Unique;
        }
        else if (bossDancersTypes.Contains(characterType))
        {
            dancerTypeForReward = DancerTypeForReward.Boss;
        }
        else
        {
            dancerTypeForReward = DancerTypeForReward.Standart;
        }
        coinsForDeath = GetCoinsForLevelStage(dancerTypeForReward);

        return coinsForDeath;
    }

    /// <summary>
    /// Picks the reward entry for the current level stage and returns defaultReward × type
    /// multiplier × rewardNextLevelmultiplier^(stage − jumpLevel). Example: entries at jumpLevel 1
    /// and 5, stage 7, default 10, type multiplier 2 and next-level multiplier 1.5; entry 5 is
    /// chosen and the result is 10 × 2 × 1.5 × 1.5 = 45. With no matching type, or with type None,
    /// it returns defaultReward; with no entries it returns 0.
    /// </summary>
    public float GetCoinsForLevelStage(DancerTypeForReward dancerType = DancerTypeForReward.Standart)
    {
        int gameStage = SingletonMonoBehaviour<StatisticsManager>.Instance.LevelStage;

        float actualCoinsValue = 0;
        float tempCoins = 0;
        float tempMultiplier = 0;

		if (dancersRewardsInfo != null && dancersRewardsInfo.Length > 0)
		{
			int rewardsInfoIndex = 0;

			// First exception
			if (dancersRewardsInfo[dancersRewardsInfo.Length - 1].jumpLevel < gameStage)
			{
				rewardsInfoIndex = dancersRewardsInfo.Length - 1;
			}
			else
			{
				// Main execution
				for (int i = 0 ; i < dancersRewardsInfo.Length; i++)
				{
					if (dancersRewardsInfo[i].jumpLevel <= gameStage)
					{
						rewardsInfoIndex = i;
					}
				}
			}
				
            tempCoins += dancersRewardsInfo[rewardsInfoIndex].defaultReward;
            actualCoinsValue = tempCoins;
                
            if (dancerType != DancerTypeForReward.None)
            {
                for (int i = 0, y = dancersRewardsInfo[rewardsInfoIndex].dancersInfos.Count; i < y; i++)
                {
                    if (dancersRewardsInfo[rewardsInfoIndex].dancersInfos[i].dancerType == dancerType)
                    {
                        tempMultiplier = dancersRewardsInfo[rewardsInfoIndex].dancersInfos[i].rewardMultiplier;
                        for (int j = 0, c = gameStage - dancersRewardsInfo[rewardsInfoIndex].jumpLevel; j < c; j ++)
                        {
                            tempMultiplier *= dancersRewardsInfo[rewardsInfoIndex].rewardNextLevelmultiplier;
                        }
						
                        actualCoinsValue = tempCoins * tempMultiplier;
                    }
                }
            }
        }

        return actualCoinsValue;
    }

    /// <summary>
    /// Finds the health category that holds the type, where the last match wins, and takes that
    /// category's multiplier list. It then multiplies 1 by one entry for each stage up to
    /// levelStage. Example: list [2, 3] with levelStage 4 gives 2 × 3 × 3 × 3 = 54. It returns 1
    /// when levelStage is 0 or less, or when no list matches.
    /// </summary>
    public float CalculateMoneyForDeath(int levelStage, CharacterType type = CharacterType.BlueSilicon)
    {
        float coinsForDeath = 1;

        DancersTypeForHealth dancerTypeForDeath = DancersTypeForHealth.None;
		
        for (int i = 0; i < dancersByTypesInfo.Length; i++)
        {
            for (int j = 0; j < dancersByTypesInfo[i].characters.Count; j ++)
            {
                if (dancersByTypesInfo[i].characters[j] == type)
                {
                    dancerTypeForDeath = dancersByTypesInfo[i].dancerType;
                }
            }
        }

        List<float> multipliedValues = new List<float>();
        for (int i = 0; i < moneyForDeathMultiplierForLevel.Length; i++)
        {
            if (moneyForDeathMultiplierForLevel[i].dancerType == dancerTypeForDeath)
            {
                // When several entries share a category, the last one wins.
                multipliedValues = moneyForDeathMultiplierForLevel[i].moneyForDeathMultiplierForLevel;
            }
        }

        if (multipliedValues != null && multipliedValues.Count > 0)
        {
            int multipliedValuesCount = multipliedValues.Count;
            for (int i = 0; i < levelStage; i ++)
            {
                if (i < multipliedValuesCount)
                {
                    coinsForDeath *= multipliedValues[i];
                }
                else
                {
                    coinsForDeath *= multipliedValues[multipliedValuesCount - 1];
                }
            }
        }
        
        return coinsForDeath;
    }

    /// <summary>
    /// A missing or empty key gives an empty list. Changes to the returned list are kept only after
    /// SetUnusedDancers saves them.
    /// </summary>
    private List<CharacterType> GetUnusedDancers(DancersType type)
    {
        string key = UnusedDancersPrefsKeyByType(type);

        string characters = CustomPlayerPrefs.GetString(key, string.Empty);
        if (!string.IsNullOrEmpty(characters))
        {
            return Json.Deserialize<List<CharacterType>>(characters);
        }

        return new List<CharacterType>();
    }

    /// <summary>
    /// Null is stored as an empty string, which GetUnusedDancers reads back as an empty list.
    /// </summary>
    private void SetUnusedDancers(DancersType type, List<CharacterType> characters)
    {
        string key = UnusedDancersPrefsKeyByType(type);

        string value = string.Empty;
        if (characters != null)
        {
            value = Json.Serialize(characters);
        }
        CustomPlayerPrefs.SetString(key, value);
    }

    /// <summary>
    /// Kinds not listed below fall back to the standard key.
    /// </summary>
    private string UnusedDancersPrefsKeyByType(DancersType type)
    {
        string key = "unused_standard_dancers";
        switch (type)
        {
            case DancersType.Standard:
                key = "unused_standard_dancers";
                break;
            
            case DancersType.Fat:
                key = "unused_fat_dancers";
                break;
            
            case DancersType.Ideal:
                key = "unused_ideal_dancers";
                break;
        }

        return key;
    }

    /// <summary>
    /// Refills the pool for that kind with the full current list.
    /// </summary>
    private void ResetUnusedDancers(DancersType type)
    {
        switch (type)
        {
            case DancersType.Standard:
                SetUnusedDancers(type, standardDancersTypes);
                break;
            
            case DancersType.Fat:
                SetUnusedDancers(type, fatDancersTypes);
                break;
            
            case DancersType.Ideal:
                SetUnusedDancers(type, idealDancersTypes);
                break;
        }
    }

    /// <summary>
    /// Draws dancers of one kind without repeats until the pool runs out. When the countdown
    /// reaches zero and unique skins exist, it returns a unique dancer alone and restarts the
    /// countdown. With one character left, that character becomes the left dancer and the pool is
    /// refilled; the right dancer then comes from the refilled pool minus the left one, so the pair
    /// always differs. An empty pool is refilled before drawing.
    /// </summary>
    private void GenerateDifferentDancers(out CharacterType leftDancer, out CharacterType rightDancer, DancersType dancersType, int generatedDancersCount)
    {
        // When nothing is saved, the getter supplies a random starting count, and the decrement
        // saves that value minus one.
        DancerStatesBeforeUnique--;
        if (DancerStatesBeforeUnique <= 0 && uniqueDancersTypes.Count > 0)
        {
            DancerStatesBeforeUnique = UnityEngine.Random.Range(minDancerStatesBeforeUnique, maxDancerStatesBeforeUnique);

            leftDancer = uniqueDancersTypes.RandomObject();
            rightDancer = CharacterType.None;
            return;
        }

        List<CharacterType> unusedDancers = GetUnusedDancers(dancersType);
        if (unusedDancers.Count == 1)
        {
            leftDancer = unusedDancers.RandomObject();
            // With one dancer per state, the refilled pool is saved whole, so this dancer can be
            // drawn again soon.
            ResetUnusedDancers(dancersType);

            unusedDancers = GetUnusedDancers(dancersType);
            if (generatedDancersCount > 1)
            {
                unusedDancers.Remove(leftDancer);
                rightDancer = unusedDancers.RandomObject();
                unusedDancers.Remove(rightDancer);
            }
            else
            {
                rightDancer = CharacterType.None;
            }
        }
        else
        {
            if (unusedDancers.Count == 0)
            {
                ResetUnusedDancers(dancersType);
                unusedDancers = GetUnusedDancers(dancersType);
            }

            leftDancer = unusedDancers.RandomObject();
            unusedDancers.Remove(leftDancer);
            if (generatedDancersCount > 1)
            {
                rightDancer = unusedDancers.RandomObject();
                unusedDancers.Remove(rightDancer);
            }
            else
            {
                rightDancer = CharacterType.None;
            }
        }

        // When nothing could be drawn, the countdown step is undone so an empty state doesn't
        // bring the unique dancer closer.
        if (leftDancer == CharacterType.None && rightDancer == CharacterType.None)
        {
            DancerStatesBeforeUnique++;
        }

        // Saves the remaining pool so the next state carries on from it.
        SetUnusedDancers(dancersType, unusedDancers);
    }

    private void InitializeDancersList(List<CharacterType> destinationList, List<Character> sourceList)
    {
        for (int i = 0, y = sourceList.Count; i < y; i++)
        {
            destinationList.Add(sourceList[i].CharacterType);
        }
    }

    /// <summary>
    /// Clears every pool and refills it from the ContentManager skins by nomination type. Skins
    /// marked new are left out unless StatisticsManager asks for new girls to spawn. Skins with
    /// nomination None only log a warning.
    /// </summary>
    private void FillCharactersLists()
    {
        List<ContentManager.DancerSkins> skins = SingletonMonoBehaviour<ContentManager>.Instance.Skins;

        funnyDancersTypes.Clear();
        standardDancersTypes.Clear();
        fatDancersTypes.Clear();
        idealDancersTypes.Clear();
        uniqueDancersTypes.Clear();

        for (int i = 0, y = skins.Count; i < y; i++)
        {
            ContentManager.DancerSkins skin = skins[i];
            if (skin != null)
            {
                // Grouping
                List<CharacterType> tempList = null;
                switch (skin.dancersNominationType)
                {
                    case ContentManager.DancerNominationType.Funny:
                        tempList = funnyDancersTypes;
                        break;
                    case ContentManager.DancerNominationType.Standard:
                        tempList = standardDancersTypes;
                        break;
                    case ContentManager.DancerNominationType.Fat:
                        tempList = fatDancersTypes;
                        break;
                    case ContentManager.DancerNominationType.Ideal:
                        tempList = idealDancersTypes;
                        break;
                    case ContentManager.DancerNominationType.Unique:
                        tempList = uniqueDancersTypes;
                        break;
                    case ContentManager.DancerNominationType.None:
                        CustomDebug.LogWarning("In skins list each item DancerNominationType should be != None");
                        break;
                }

                if (tempList != null)
                {
                    bool isNewGirl = skin.isNew && !SingletonMonoBehaviour<StatisticsManager>.Instance.IsNeedSpawnNewGirls;
                    if (!isNewGirl)
                    {
                        tempList.Add(skin.type);
                    }
                }
            }
        }
    }
}
