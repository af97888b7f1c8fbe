/*
 * Holds the prefab lists set in the Unity inspector and turns them into lookups: Awake maps each
 * rapper prefab and each dancer skin entry by CharacterType, and the Create/Get methods
 * instantiate or return entries from those maps. Cats are picked at random from their own lists
 * instead. The dancer skin list itself is rebuilt by an inspector button, which adds one entry per
 * dancer prefab with a Forward skin, then attaches each indecent prefab as a Backward skin to the
 * entry with the same type.
 */
using UnityEngine;
using System.Collections.Generic;

public class ContentManager : SingletonMonoBehaviour<ContentManager>
{
	[SerializeField]
	List<Character>      rapperPrefabs;

	[SerializeField]
	List<Character>      funnyDancersPrefabs;

	[SerializeField]
	List<Character>      indecentFunnyDancersPrefabs;

	[SerializeField]
	List<Character>      standardDancersPrefabs;

	[SerializeField]
	List<Character>      indecentStandardDancersPrefabs;

	[SerializeField]
	List<Character>      fatDancersPrefabs;

	[SerializeField]
	List<Character>      indecentFatDancersPrefabs;

	[SerializeField]
	List<Character>      idealDancersPrefabs;

	[SerializeField]
	List<Character>      indecentIdealDancersPrefabs;

	[SerializeField]
	List<Character>      bossDancersPrefabs;

	[SerializeField]
	List<Character>      uniqueDancersPrefabs;

	[SerializeField]
	List<Cat>            catPrefabs;

	[SerializeField]
	List<Cat>            catSubscriptionPrefabs;

	[SerializeField]
	List<DancerSkins>    dancerSkins = new List<DancerSkins>();

	/// <summary>
	/// Filled once in Awake; the only source CreateRapper reads from.
	/// </summary>
	Dictionary<CharacterType, Character>    characterTypeToPrefab = new Dictionary<CharacterType, Character>();

	Dictionary<CharacterType, DancerSkins>    dancerTypeToSkins = new Dictionary<CharacterType, DancerSkins>();

#region INSPECTOR_BUTTONS
	/// <summary>
	/// The string names the method the inspector button runs; RecalculateDancersSkins does nothing
	/// while it is null or empty.
	/// </summary>
	[Button]
	[SerializeField]
	string recalculateDancersSkins = "RecalculateDancersSkins";
#endregion

	/// <summary>
	/// Hands out the serialized list itself, so changes made through it change the data
	/// GetDancerSkins was built from.
	/// </summary>
	public List<DancerSkins> Skins
	{
		get 
		{
			return dancerSkins;
		}
	}

	#region SINGLETON_METHODS
	protected override void Awake()
	{
		base.Awake();

		// If two prefabs share a CharacterType, the first one in list order is kept and later ones
		// are skipped.
		for (int i = 0; i < rapperPrefabs.Count; i++) 
		{
			if (!characterTypeToPrefab.ContainsKey(rapperPrefabs[i].CharacterType))
			{
				characterTypeToPrefab.Add(rapperPrefabs[i].CharacterType, rapperPrefabs[i]);
			}
		}

		// After the map is built the list is no longer read, so rappers are reachable only through
		// CreateRapper.
		rapperPrefabs.Clear();


		// Duplicate types again keep the first entry, so a type listed twice returns the earlier
		// DancerSkins.
		for (int i = 0; i < dancerSkins.Count; i++)
		{
			if (!dancerTypeToSkins.ContainsKey(dancerSkins[i].type))
			{
				dancerTypeToSkins.Add(dancerSkins[i].type, dancerSkins[i]);
			}
		}
	}
	#endregion SINGLETON_METHODS

	#region INIT_METHODS
	public Rapper CreateRapper(CharacterType characterType)
	{
		Character character = null;

		// On an unknown type TryGetValue leaves character null, which falls through to the error
		// log below.
		characterTypeToPrefab.TryGetValue(characterType, out character);

		if (character != null) 
		{
			// A prefab that is not a Rapper makes the cast return null, and no error is logged for
			// it.
			return Instantiate(character) as Rapper;
		}

		CustomDebug.LogError("Character reference with type " + characterType.ToString() + " is missing!");

		return null;
	}

	public DancerSkins GetDancerSkins(CharacterType characterType)
	{
		DancerSkins dancerSkins;

		dancerTypeToSkins.TryGetValue(characterType, out dancerSkins);

		// A missing type is logged but still returned as null, so callers must check the result.
		if (dancerSkins == null) 
		{
			CustomDebug.LogError("create dancer ERROR : " + characterType.ToString());
		}

		return dancerSkins;
	}

	public Cat CreateCat()
	{
		Cat cat = catPrefabs.RandomObject();
		if (cat != null)
			return Instantiate(cat);

		return null;
	}

	public Cat CreateSubscriptionCat(CharacterType characterType)
	{
		Cat cat = catSubscriptionPrefabs.RandomObject();
		if (cat != null)
			return Instantiate(cat);

		return null;
	}
	#endregion INIT_METHODS

	#region COLLECTION_METHODS
	void FillDancersSkins(List<Character> charactersSource, DancerNominationType characterNominationType, SkinType characterSkinType)
	{
		// Appends to dancerSkins without clearing it; every source prefab becomes its own entry
		// holding exactly one skin. A prefab that is not a Dancer gets a null dancerPrefab.
		for (int i = 0, length = charactersSource.Count; i < length; i++) 
		{
			Character character = charactersSource[i];

			DancerSkins dancerSkins = new DancerSkins();
			dancerSkins.dancersNominationType = characterNominationType;
			dancerSkins.type         = character.CharacterType;
			dancerSkins.skins        = new List<Skin>();
			dancerSkins.isNew        = character.IsNewCharacter;

			Skin skin = new Skin();
			skin.dancerPrefab = character as Dancer;
			skin.skinType = characterSkinType;

			dancerSkins.skins.Add(skin);

			this.dancerSkins.Add(dancerSkins);
		}
	}
	#endregion COLLECTION_METHODS

	#region INSPECTOR_METHODS
	#region INSPECTOR_BUTTONS
	void RecalculateDancersSkins()
	{
		if (!string.IsNullOrEmpty(recalculateDancersSkins)) 
		{
			// The order matters: all normal lists must be added before the indecent ones, since
			// those only attach to entries that already exist.
			dancerSkins.Clear();

			FillDancersSkins(funnyDancersPrefabs, DancerNominationType.Funny, SkinType.Forward);
			FillDancersSkins(standardDancersPrefabs, DancerNominationType.Standard, SkinType.Forward);
			FillDancersSkins(fatDancersPrefabs, DancerNominationType.Fat, SkinType.Forward);
			FillDancersSkins(idealDancersPrefabs, DancerNominationType.Ideal, SkinType.Forward);
			FillDancersSkins(bossDancersPrefabs, DancerNominationType.Boss, SkinType.Forward);
			FillDancersSkins(uniqueDancersPrefabs, DancerNominationType.Unique, SkinType.Forward);

			AddIndecentDancersSkins(indecentFunnyDancersPrefabs);
			AddIndecentDancersSkins(indecentStandardDancersPrefabs);
			AddIndecentDancersSkins(indecentFatDancersPrefabs);
			AddIndecentDancersSkins(indecentIdealDancersPrefabs);
		}
	}

	void AddIndecentDancersSkins(List<Character> indecentDancersPrefabs)
	{
		for (int i = 0, length = indecentDancersPrefabs.Count; i < length; i++) 
		{
			Character character = indecentDancersPrefabs[i];
			bool isAdded = false;

			// Only the first entry with a matching type gets the skin; for example, an indecent
			// prefab whose type appears in the funny list ends up with skins [Forward, Backward]
			// on that entry.
			for (int j = 0; j < dancerSkins.Count; j++) 
			{
				DancerSkins dancer = dancerSkins[j];

				if (dancer.type == character.CharacterType)
				{
					Skin skin = new Skin();
					skin.dancerPrefab = character as Dancer;
					skin.skinType = SkinType.Backward;

					dancer.skins.Add(skin);
					isAdded = true;

					break;
				}
			}

			// An indecent prefab with no matching entry is left out of dancerSkins entirely.
			if (!isAdded)
			{
				CustomDebug.LogWarning("Character with type " + character.CharacterType.ToString() + " should be also added in one of not indecent lists");
			}
		}
	}
	#endregion INSPECTOR_BUTTONS

	/// <summary>
	/// One visual variant of a dancer: the prefab to spawn and whether it is the Forward or
	/// Backward version.
	/// </summary>
	[System.Serializable]
	public class Skin
	{
		public SkinType      skinType;
		public Dancer        dancerPrefab;
	}

	[System.Serializable]
	public class DancerSkins
	{
		public DancerNominationType   dancersNominationType;
		public CharacterType          type;

		public bool         isNew;

		public List<Skin>    skins;
	}

	public enum DancerNominationType
	{
		None,
		Funny,
		Standard,
		Fat,
		Ideal,
		Boss,
		Unique,
		Decent,
	}

	public enum SkinType
	{
		None,
		Forward,
		Backward,
	}
	#endregion INSPECTOR_METHODS
}
