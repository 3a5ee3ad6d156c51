/*
 * Stores each hero class's memory of traps as one strength value per floor level. Each trap
 * encounter adds the trap's modHeroMemorize, and MemoryCheck rolls against the stored strength.
 */
using UnityEngine;
using System.Collections.Generic;

public class EDHeroTrapMemoryItem {

	public int region;
	public float strength;

	public EDHeroTrapMemoryItem () {
	}

	public float Increase(EDActorTrap trap) {
		strength += trap.modHeroMemorize;
		return strength;
	}
}

public class EDHeroTrapMemory {

	public ED_HERO_CLASSES heroClass;
	public Dictionary<int, EDHeroTrapMemoryItem> trapMemory;

	public EDHeroTrapMemory(ED_HERO_CLASSES heroClass) {
		this.heroClass = heroClass;
		trapMemory = new Dictionary<int, EDHeroTrapMemoryItem>();
	}

	/// <summary>
	/// A floor with no entry gets a zero-strength one on first access, so plain reads also add
	/// entries.
	/// </summary>
	public EDHeroTrapMemoryItem GetHeroTrapMemoryItem(int floorLevel) {
		EDHeroTrapMemoryItem i;
		trapMemory.TryGetValue(floorLevel, out i);

		if(i == null) {
			i = new EDHeroTrapMemoryItem();
			trapMemory.Add(floorLevel, i);
		}
		return i;
	}

	public void Set (int floorLevel, float strength) {
		GetHeroTrapMemoryItem(floorLevel).strength = strength;
	}

	public float Increase(EDActorTrap trap) {
		return GetHeroTrapMemoryItem(trap.CurrentFloor().level).Increase(trap);
	}

	public bool MemoryCheck(EDActorTrap trap) {
		EDHeroTrapMemoryItem hmi = GetHeroTrapMemoryItem(trap.CurrentFloor().level);
		// Strength acts as a probability: 0.25 passes about a quarter of checks, and zero or a
		// negative value never passes.
		return Random.Range(0f, 1f) < hmi.strength;
	}
}
