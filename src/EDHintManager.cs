/*
 * Shows one floating hint bubble at a time to teach the game's controls. Hint ids are split into
 * two lists: the high-priority list is tried first, and the normal pool is used only when no
 * high-priority hint qualifies. Update calls ShowRandom on a timer. ShowRandom picks an eligible
 * id through CanShow, and Show anchors the lazily created bubble to the matching control or hero.
 * Each id has a PlayerPrefs counter that Show raises by one and Deactivate raises straight to
 * deactivateLimit, and CanShow rejects any id that has reached it.
 */
using UnityEngine;
using System.Collections.Generic;

public class EDHintManager : MonoBehaviour {
	/// <summary>
	/// Number of displays before CanShow rejects a hint; with 5, the fifth Show stores 5 and the
	/// hint stops appearing.
	/// </summary>
	public int deactivateLimit = 5;
	public static string ID_HERO_INDICATOR_DEAD = "hint.hero-indicator-dead";
	public static string ID_HERO_INDICATOR_ALIVE = "hint.hero-indicator-alive";
	public static string ID_HERO_INDICATOR_WARNING = "hint.hero-indicator-warning";
	public static string ID_SPELL_BUTTON_UNLOCK = "hint.spell-button-unlock";
	public static string ID_SPELL_BUTTON_CAST = "hint.spell-button-cast";
	public static string ID_SPELL_BUTTON_UNLOAD = "hint.spell-button-unload";
	public static string ID_TOWN_HEALTH = "hint.town-health";
	public static string ID_HIRE_BOSS = "hint.hire-boss";
	public static string ID_UPGRADE_CREATURE = "hint.upgrade-creature";
	public static string ID_HIRE_CREATURE = "hint.hire-creature";
	public static string ID_BUILD_FLOOR = "hint.build-floor";
	public static string ID_TAP_HERO = "hint.tap-hero";
	public static string ID_STEALTHED_HERO = "hint.stealthed-hero";
	public static string ID_INTERRUPT_CAST = "hint.interrupt-cast";

	public GameObject hintBubblePrefab;
	/// <summary>
	/// PlayerPrefs.DeleteAll wipes every key, so the hint counters and the "hints" option are reset
	/// together.
	/// </summary>
	public bool testDeletePrefsOnStart = false;
	/// <summary>
	/// When non-empty, ShowRandom offers only this id and CanShow ignores the deactivation limit.
	/// </summary>
	public string testId = string.Empty;
	public float showRandomInterval = 5.0f;
	public float autoCloseIn = 5.0f;

	/// <summary>
	/// Created on first need by RequireBubble and reused for every later hint.
	/// </summary>
	private EDUIHintBubble Bubble = null;
	private List<string> pool;
	/// <summary>
	/// Scratch list that each ShowRandom call rebuilds with the ids eligible at that moment.
	/// </summary>
	private List<string> randomPool;
	private Dictionary<string, string> hintText;
	private List<string> poolHighPriority;
	private EDGame Game;
	/// <summary>
	/// Real-time deadline for the next ShowRandom attempt; 0 means none is scheduled yet.
	/// </summary>
	private float showRandomT = 0.0f;
	/// <summary>
	/// Real-time deadline for closing the bubble; 0 means no close is pending.
	/// </summary>
	private float autoCloseT = 0.0f;

	void Awake() {
		Game = GetComponent<EDGame>();
		randomPool = new List<string>();
		
		pool = new List<string>();
		poolHighPriority = new List<string>();

		pool.Add(ID_HERO_INDICATOR_DEAD);
		pool.Add(ID_HERO_INDICATOR_ALIVE);
		pool.Add(ID_HERO_INDICATOR_WARNING);
		pool.Add(ID_SPELL_BUTTON_UNLOCK);
		pool.Add(ID_SPELL_BUTTON_CAST);
		pool.Add(ID_TOWN_HEALTH);
		pool.Add(ID_HIRE_BOSS);
		pool.Add(ID_UPGRADE_CREATURE);
		pool.Add(ID_TAP_HERO);
		pool.Add(ID_STEALTHED_HERO);
		pool.Add(ID_INTERRUPT_CAST);

		poolHighPriority.Add(ID_BUILD_FLOOR);
		poolHighPriority.Add(ID_HIRE_CREATURE);

		hintText = new Dictionary<string, string>();
		
		hintText[ID_HERO_INDICATOR_DEAD] = "Hero spawn times: Tap to hurry respawn for a gold bonus";
		hintText[ID_HERO_INDICATOR_ALIVE] = "Tap heroes to instantly jump to their location";
		hintText[ID_HERO_INDICATOR_WARNING] = "Yellow: This hero will soon enter your lair";
		hintText[ID_SPELL_BUTTON_UNLOCK] = "Tap to select a spell";
		hintText[ID_SPELL_BUTTON_CAST] = "Tap to select spell, then tap a floor to cast it";
		hintText[ID_SPELL_BUTTON_UNLOAD] = "Tap again to exit spell casting mode";
		hintText[ID_TOWN_HEALTH] = "Town Health: Use Invader creatures to damage it";
		hintText[ID_HIRE_BOSS] = "Tap to hire a Boss creature";
		hintText[ID_BUILD_FLOOR] = "Tap to construct a new dungeon floor";
		hintText[ID_HIRE_CREATURE] = "Tap the spiral to summon a creature";
		hintText[ID_TAP_HERO] = "Tap the hero for ability information";
		hintText[ID_STEALTHED_HERO] = "Stealthed. Build traps or cast spells to break";
		hintText[ID_INTERRUPT_CAST] = "Cast spells with stun to interrupt channeling";

		if (testDeletePrefsOnStart) {
			PlayerPrefs.DeleteAll();
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Deadlines use real time, so any deadline that passes during a pause fires on the first
		// unpaused frame.
		if (Game.Paused()) {
			return;
		}

		if (showRandomT == 0.0f) {
			// The first attempt waits a fixed 5 seconds, whatever showRandomInterval is set to.
			showRandomT = Time.realtimeSinceStartup + 5.0f;
		} else if (Time.realtimeSinceStartup > showRandomT) {
			// After a shown hint the next try waits showRandomInterval; when nothing qualified, it
			// retries after 3 seconds.
			if (ShowRandom()) {
				showRandomT = Time.realtimeSinceStartup + showRandomInterval;
			} else {
				showRandomT = Time.realtimeSinceStartup + 3.0f;
			}
		}

		if (autoCloseT > 0.0f && Time.realtimeSinceStartup > autoCloseT) {
			if (Bubble != null) {
				Bubble.Close();
			}
			autoCloseT = 0.0f;
		}
	}

	public bool EnabledInOptions() {
		// The option defaults to 1, so hints stay on until the "hints" key holds some other value.
		return PlayerPrefs.GetInt("hints", 1) == 1;
	}

	public EDUIHintBubble RequireBubble() {
		// Instantiated once, parented to this object, offset, and given a back reference to this
		// manager.
		if (Bubble == null) {
			Bubble = (Instantiate(hintBubblePrefab) as GameObject).GetComponent<EDUIHintBubble>();
			Bubble.transform.parent = transform;
			Bubble.Move(-20, 0);
			Bubble.hintManager = this;
		}
		return Bubble;
	}

	public bool ShowRandom() {
		if (!EnabledInOptions()) {
			return false;
		}
		// A test id skips both lists and is shown only if its own conditions hold.
		if (testId != string.Empty) {
			if (CanShow(testId)) {
				Show(testId);
				return true;
			} else {
				return false;
			}
		} else {
			randomPool.Clear();
			foreach (string id in poolHighPriority) {
				if (CanShow(id)) {
					randomPool.Add(id);
				}
			}

			// Normal hints are considered only when no high-priority hint qualifies, so the
			// floor-building and creature-hiring hints win whenever they apply.
			if (randomPool.Count == 0) {
				foreach (string id in pool) {
					if (CanShow(id)) {
						randomPool.Add(id);
					}
				}
			}

			if (randomPool.Count > 0) {
				// Uniform pick: with three eligible ids, each has a one-in-three chance.
				Show(randomPool[Random.Range(0, randomPool.Count)]);
				return true;
			}
		}
		return false;
	}

	public void Deactivate(string id, bool closeBubble = true) {
		int current = PlayerPrefs.GetInt(id);
		// Closes the bubble only if it is showing this id, and does so even when the counter is
		// already at the limit.
		if (closeBubble && Bubble != null && Bubble.hintId == id) {
				Bubble.Close();
		}
		if (current >= deactivateLimit) {
				return;
		}

		// Jumps straight to the limit, so CanShow rejects this id from now on unless a test id is
		// set.
		current = deactivateLimit;
		Debug.Log("Hint deactivate (forced) status " + id + " : " + current);
		PlayerPrefs.SetInt(id, current);
	}

	public void TryDeactivate(string id) {
		// GetInt returns 0 for a missing key, so a hint that was never shown starts at 0.
		int current = PlayerPrefs.GetInt(id);
		if (current >= deactivateLimit) {
			return;
		}

		current++;
		Debug.Log("Hint deactivate status " + id + " : " + current);
		PlayerPrefs.SetInt(id, current);
	}

	public void Show(string id) {
		if (!EnabledInOptions()) {
			return;
		}
		// Rechecked here because Show is public and can be called without going through
		// ShowRandom.
		if (!CanShow(id)) {
			return;
		}

		Debug.Log("Trying to show hint(2): " + id);

		string text = null;
		// An id with no text entry returns before any bubble is created.
		hintText.TryGetValue(id, out text);
		if (text == null) {
			return;
		}

		RequireBubble();
		Bubble.Set(text);
		Bubble.hintId = id;

		if (id == ID_HERO_INDICATOR_DEAD) {
			int slot_id = Game.GetHeroSpawner().GetFirstDeadHeroSlot();
			// -1 means no matching slot; returning here skips both the auto-close timer and the
			// counter increment.
			if (slot_id > -1) {
				Bubble.ShowAt(Game.GameUI.GetControlBar().GetHeroIndicator(slot_id).gameObject);
			} else {
				return;
			}
		}

		else if (id == ID_HERO_INDICATOR_ALIVE) {
			int slot_id = Game.GetHeroSpawner().GetFirstAliveHeroSlot();
			if (slot_id > -1) {
				Bubble.ShowAt(Game.GameUI.GetControlBar().GetHeroIndicator(slot_id).gameObject);
			} else {
				return;
			}
		}

		else if (id == ID_HERO_INDICATOR_WARNING) {
			EDUIHeroIndicatorButton ind = Game.GameUI.GetControlBar().GetFirstHeroIndicatorWithAlert(1);
			if (ind != null) {
				Bubble.ShowAt(ind.gameObject);
				// The warning hint is forced to the limit after one display, so the TryDeactivate
				// call at the end finds it already at the limit.
				Deactivate(id, false);
			}
		}

		else if (id == ID_SPELL_BUTTON_UNLOCK) {
			Bubble.ShowAt(Game.GameUI.GetControlBar().GetSpellCastButton(0).gameObject);
		}

		else if (id == ID_SPELL_BUTTON_CAST) {
			EDUISpellCastButton btn = Game.GameUI.GetControlBar().GetFirstLoadedSpellCastButton();
			if (btn != null) {
				Bubble.ShowAt(btn.gameObject);
			}
		}

		else if (id == ID_TOWN_HEALTH) {
			Bubble.ShowAt(Game.GameUI.GetControlBar().GetTownHealthGauge().gameObject, new Vector3(0.5f, -0.3f, 0));
		}

		else if (id == ID_HIRE_BOSS) {
			Bubble.ShowAt(Game.GameUI.GetControlBar().GetHireBossButton().gameObject);
		}

		else if (id == ID_BUILD_FLOOR) {
			// Both floor hints anchor to the floor at index 1, with the same offset.
			Bubble.ShowAt(Game.GetFloors()[1].gameObject, new Vector3(0, 1, -7f));
		}

		else if (id == ID_HIRE_CREATURE) {
			Bubble.ShowAt(Game.GetFloors()[1].gameObject, new Vector3(0, 1, -7f));
		}

		else if (id == ID_TAP_HERO) {
			EDHeroSpawn slot = Game.GetHeroSpawner().FindSpawn(delegate(EDHeroSpawn s) {
				return s.state == ED_HERO_SPAWN_STATE.Alive && s.Actor.CurrentFloor().level > 0;
			});
			if (slot != null) {
				Bubble.ShowAt(slot.Actor.gameObject, new Vector3(0f, 0.5f, -7.1f));
			}
		}

		else if (id == ID_STEALTHED_HERO) {
			EDHeroSpawn slot = Game.GetHeroSpawner().FindSpawn(delegate(EDHeroSpawn s) {
				return s.state == ED_HERO_SPAWN_STATE.Alive && s.Actor.IsStealthed() && s.Actor.CurrentFloor().level > 0;
			});
			if (slot != null) {
				Bubble.ShowAt(slot.Actor.gameObject, new Vector3(0f, 0.5f, -7.1f));
			}
		}

		else if (id == ID_INTERRUPT_CAST) {
			EDHeroSpawn slot = Game.GetHeroSpawner().FindSpawn(delegate(EDHeroSpawn x) {
				return x.state == ED_HERO_SPAWN_STATE.Alive && !x.Actor.IsDead() && x.Actor.ChannelingGaugeActive();
			});
			if (slot != null) {
				Bubble.ShowAt(slot.Actor.gameObject, new Vector3(0f, 0.5f, -7.1f));
			}
		}

		else {
			// An id without a placement branch leaves here without setting the timer or touching
			// the counter.
			return;
		}

		// Schedules the auto close and counts this display toward deactivateLimit.
		autoCloseT = Time.realtimeSinceStartup + autoCloseIn;
		TryDeactivate(id);
	}

	public bool CanShow(string id) {
		if (!EnabledInOptions()) {
			return false;
		}
		// The limit is ignored while a test id is set, so that id can be shown over and over.
		if (PlayerPrefs.GetInt(id) >= deactivateLimit && testId == string.Empty) {
			return false;
		}

		if (id == ID_HERO_INDICATOR_DEAD) {
			return Game.GetHeroSpawner().HasDeadHeroes();
		}
		if (id == ID_HERO_INDICATOR_ALIVE) {
			return Game.GetHeroSpawner().GetFirstAliveHeroSlot() > -1;
		}
		if (id == ID_HERO_INDICATOR_WARNING) {
			return Game.GameUI.GetControlBar().GetFirstHeroIndicatorWithAlert(1) != null;
		}
		if (id == ID_SPELL_BUTTON_UNLOCK) {
			EDUISpellCastButton btn = Game.GameUI.GetControlBar().GetSpellCastButton(0);
			return btn.spell == null && !btn.locked;
		}
		if (id == ID_SPELL_BUTTON_CAST) {
			return Game.GameUI.GetControlBar().GetFirstLoadedSpellCastButton() != null;
		}
		if (id == ID_TOWN_HEALTH) {
			// Needs more than 120 seconds of play and town health at exactly full; at 0.99 the
			// hint is not offered.
			return Game.GetPlayedTime() > 120.0f && Game.StatTownHealthP() == 1.0f;
		}
		if (id == ID_HIRE_BOSS) {
			return Game.GameUI.GetControlBar().HireBossReady();
		}
		if (id == ID_HIRE_CREATURE) {
			// Needs more than 3 floors, while the build-floor hint needs exactly 3, so the two
			// high-priority hints never qualify at the same time.
			return Game.GetFloors().Count > 3 && Game.statCreaturesHired == 0;
		}
		if (id == ID_TAP_HERO) {
			return Game.GetHeroSpawner().FindSpawn(delegate(EDHeroSpawn x) {
				return x.state == ED_HERO_SPAWN_STATE.Alive && !x.Actor.IsDead() && x.Actor.CurrentFloor().level > 0;
			}) != null;
		}
		if (id == ID_BUILD_FLOOR) {
			return Game.GetFloors().Count == 3;
		}
		if (id == ID_STEALTHED_HERO) {
			// Unlike the other hero checks, this scans every hero entry directly.
			foreach (EDHeroSpawn s in Game.GetHeroSpawner().GetHeroes().Values) {
				if (s.state == ED_HERO_SPAWN_STATE.Alive && s.Actor.IsStealthed() && s.Actor.CurrentFloor().level > 0) {
					return true;
				}
			}
			return false;
		}
		if (id == ID_INTERRUPT_CAST) {
			return Game.GetHeroSpawner().FindSpawn(delegate(EDHeroSpawn x) {
				return x.state == ED_HERO_SPAWN_STATE.Alive && !x.Actor.IsDead() && x.Actor.ChannelingGaugeActive();
			}) != null;
		}
		// An id with no branch here, such as ID_SPELL_BUTTON_UNLOAD, is never eligible.
		return false;
	}
}
