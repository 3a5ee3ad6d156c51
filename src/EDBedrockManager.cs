/*
 * Decides which levels get special bedrock and applies the matching effect to a floor. Awake
 * builds a type-to-prefab lookup from the inspector array and finds the EDGame on the same object.
 * The level-to-type map comes either from saved data through LoadFromSaver or from
 * SetSpecialRandom. GetBedrockPrefabForLevel reads that map and falls back to Stone.
 * ApplyBedrockBenefitToFloor adds the configured effect component and sets the floor label's icon.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class EDBedrockPrefab
{
	public ED_BEDROCK_TYPES type;
	public GameObject prefab;
}

[System.Serializable]
public class EDBedrockConfig
{
	public Sprite icon;
}

public class EDBedrockManager : MonoBehaviour {

	private Dictionary<ED_BEDROCK_TYPES, GameObject> prefabsDict;

	private Dictionary<int, ED_BEDROCK_TYPES> selectedSpecial;
	public ED_BEDROCK_TYPES[] items;

	public EDBedrockPrefab[] prefabs;
	public EDBedrockConfigGoldVein configGoldVein;
	public EDBedrockConfigIceCave configIceCave;
	public EDBedrockConfigIronDeposit configIronDeposit;
	public EDBedrockConfigLavaRock configLavaRock;
	public EDBedrockConfigOvergrownCavern configOvergrownCanvern;
	
	private EDGame Game;

	void Awake()
	{
		selectedSpecial = new Dictionary<int, ED_BEDROCK_TYPES> ();
		prefabsDict = new Dictionary<ED_BEDROCK_TYPES, GameObject> ();
		foreach (EDBedrockPrefab p in prefabs)
		{
			// Dictionary.Add throws if two inspector entries share the same type.
			prefabsDict.Add(p.type, p.prefab);
		}
		Game = GetComponent<EDGame> ();
	}

	public Dictionary<int, ED_BEDROCK_TYPES> GetSpecialFloors()
	{
		return selectedSpecial;
	}

	public void SetSpecialFloors(Dictionary<int, ED_BEDROCK_TYPES> dict)
	{
		selectedSpecial = dict;
	}


	public void SetSpecialRandom()
	{
		int random;
		int maxLevel;
		int specialsPerGroup;

		int tries;
		int _i;
		int _j;

		bool rndTwoSpecials = false;

		Dictionary<int, ED_BEDROCK_TYPES> special = new Dictionary<int, ED_BEDROCK_TYPES> ();
		List<int> levelsUsed = new List<int> ();

		// About one run in five places two special floors per group of ten levels instead of one.
		if (Random.Range (0f, 1f) <= 0.2f)
		{
			rndTwoSpecials = true;
		}

		specialsPerGroup = (rndTwoSpecials == true ? 2 : 1);

		if (Game.GameModeIsSurvival ()) {
			maxLevel = Game.survivalModeMaxLevel;
		} else {
			maxLevel = Game.normalModeMaxLevels;
		}

		// Levels are grouped in tens, so with maxLevel 25 the groups start at 0, 10 and 20.
		for (_i = 0; _i < maxLevel; _i+=10)
		{
			levelsUsed.Clear();
			tries = 0;


			for (_j = 0; _j < specialsPerGroup; _j++)
			{
				// The int overload of Random.Range excludes its upper bound, so a pick lies in _i
				// to _i+8 and level _i+9 is never chosen.
				random = Random.Range(_i, _i + 9);
				while (levelsUsed.FindIndex(x => x == random) > -1)
				{
					random = Random.Range(_i, _i + 9);
					// tries is reset only per group; once it reaches 100 collisions, the check
					// below abandons the rest of that group.
					if (tries++ == 100) break;
				}
				if (tries >= 100) break;

				levelsUsed.Add(random);
				special.Add(random, items[Random.Range(0, items.Length)]);
			}
		}
 
		SetSpecialFloors(special);
	}


	public void LoadFromSaver(Dictionary<int, ED_BEDROCK_TYPES> dict)
	{
		if (dict == null)
		{
			SetSpecialRandom();
		}
		else
		{
			selectedSpecial = dict;
		}
	}

	public GameObject GetBedrockPrefabForLevel(int level)
	{
		ED_BEDROCK_TYPES type;
		// When the level has no entry, TryGetValue leaves the enum's default value in type.
		selectedSpecial.TryGetValue (level, out type);
		if (type == ED_BEDROCK_TYPES.NONE)
			type = ED_BEDROCK_TYPES.Stone;

		// Throws KeyNotFoundException if the resolved type had no prefab in the inspector array.
		return prefabsDict[type];
	}
	
	public void ApplyBedrockBenefitToFloor(EDFloor Floor, EDFloor Bedrock)
	{
		ApplyBedrockBenefitToFloor (Floor, Bedrock.GetComponent<EDFloorBehaviourBedrock> ().bedrockType);
	}

	public void ApplyBedrockBenefitToFloor(EDFloor Floor, ED_BEDROCK_TYPES bedrockType)
	{
		Sprite icon;

		switch (bedrockType) {

		case ED_BEDROCK_TYPES.IceCave:
			Floor.gameObject.AddComponent<EDFloorBedrockEffectIceCave> ().Set (configIceCave);
			icon = configIceCave.icon;
			break;

		case ED_BEDROCK_TYPES.LavaRock:
			Floor.gameObject.AddComponent<EDFloorBedrockEffectLavaRock> ().Set (configLavaRock);
			icon = configLavaRock.icon;
			break;

		case ED_BEDROCK_TYPES.OvergrownCave:
			Floor.gameObject.AddComponent<EDFloorBedrockEffectOvergrownCavern> ().Set (configOvergrownCanvern);
			icon = configOvergrownCanvern.icon;
			break;

		case ED_BEDROCK_TYPES.IronDeposit:
			Floor.gameObject.AddComponent<EDFloorBedrockEffectIronDeposit> ().Set (configIronDeposit);
			icon = configIronDeposit.icon;
			break;

		case ED_BEDROCK_TYPES.GoldVein:
			Floor.gameObject.AddComponent<EDFloorBedrockEffectGoldVein> ().Set (configGoldVein);
			icon = configGoldVein.icon;
			break;
		default:
			// Types without an effect case, such as Stone, leave the floor's bedrockType and label
			// icon untouched.
			return;
		}
		Floor.bedrockType = bedrockType;

		// Only floors that already carry EDFloorBehaviourConstructed get the icon on their label.
		EDFloorBehaviourConstructed c = Floor.GetComponent<EDFloorBehaviourConstructed>();
		if (c != null)
		{
			c.GetFloorLabel().SetIcon(icon);
		}
	}
}
