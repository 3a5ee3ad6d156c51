/*
 * Keeps one trap memory per hero class, created on first request, and passes hero and trap queries
 * to it. Wiping a floor resets that floor for every class already stored. The saver methods
 * flatten the memories into integer-keyed dictionaries of floor strengths and merge them back on
 * load.
 */
using UnityEngine;
using System.Collections.Generic;

public class EDHeroTrapMemoryManager : MonoBehaviour {

	Dictionary<ED_HERO_CLASSES, EDHeroTrapMemory> Storage;

	void Awake () {
		Storage = new Dictionary<ED_HERO_CLASSES, EDHeroTrapMemory>();
	}

	public EDHeroTrapMemory GetHeroTrapMemory(ED_HERO_CLASSES heroClass) {
		EDHeroTrapMemory m;
		Storage.TryGetValue(heroClass, out m);

		if(m == null) {
			m = new EDHeroTrapMemory(heroClass);
			Storage.Add(heroClass, m);
		}
		return m;
	}

	public EDHeroTrapMemory GetHeroTrapMemory(EDActorHero hero) {
		return GetHeroTrapMemory(hero.heroClass);
	}

	public void WipeMemory(int level) {
		foreach(EDHeroTrapMemory m in Storage.Values) {
			// Only classes already in Storage are reset; any class created later starts at zero
			// anyway.
			m.Set(level, 0);
		}
	}

	public float IncreaseMemory(EDActorHero hero, EDActorTrap trap) {
		return GetHeroTrapMemory(hero).Increase(trap);
	}

	public bool MemoryCheck(EDActorHero hero, EDActorTrap trap) {
		return GetHeroTrapMemory(hero).MemoryCheck(trap);
	}

	public EDSaverHeroTrapMemory GetSaverObject() {
		EDSaverHeroTrapMemory s = new EDSaverHeroTrapMemory();
		Dictionary<int, float> p;
		EDHeroTrapMemory m;
		// The class enum is stored as its int value, and LoadFromSaver casts it back.
		foreach(ED_HERO_CLASSES c in Storage.Keys) {
			p = new Dictionary<int, float>();
			m = GetHeroTrapMemory(c);
			foreach(int i in m.trapMemory.Keys) {
				p.Add(i, m.trapMemory[i].strength);
			}
			s.memories.Add((int) c, p);
		}
		return s;
	}
	
	public void LoadFromSaver(EDSaverHeroTrapMemory saver) {

		// Loading merges into the current memory, so floors and classes absent from the save keep
		// their values.
		if(saver == null || saver.memories == null) {
			return;
		}

		EDHeroTrapMemory m;
		foreach(int c in saver.memories.Keys) {
			m = GetHeroTrapMemory((ED_HERO_CLASSES) c);
			foreach(int i in saver.memories[c].Keys) {
				m.Set(i, saver.memories[c][i]);
			}
		}
	}
}
