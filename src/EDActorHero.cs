/*
 * Hero actors that post the notices configured for their level when they spawn. Before death, a
 * hero plays the reward audio and counts the kill that drives the dungeon master's level. Entering
 * a floor sets the control-bar indicator for the hero's spawn source, with different alert levels
 * for the lair and the bottom constructed floor; companions are skipped. Tapping an AI-controlled
 * hero through the input manager opens its info panel and dismisses the related hints.
 */
using UnityEngine;

[System.Serializable]
public class EDActorNotify {
	public int level;
	public string main;
	public string sub;
}

public class EDActorHero : EDActorBase {
	public Sprite indicatorIcon;
	public ED_HERO_CLASSES heroClass;
	public ED_HERO_TYPES heroType;

	public int tier = 1;
	public EDHeroSpawn Spawn;
	public EDHeroSpawner Spawner;
	public EDActorNotify[] levelNotifies;
	
	void Start () {
		Init();
	}
	
	/// <summary>
	/// Hooks are attached in Awake, so they are in place before Start calls Init.
	/// </summary>
	public new void Awake () {
		base.Awake();
		onSpawn +=new EDActorGenericEventHandler(this.Hook_Spawn);
		beforeDeath +=new EDActorDeathEventHandler(this.Hook_BeforeDeath);
		onEnterFloor += delegate(System.Object Sender, EDActorEvent e) {
			if (isCompanion) {
				// don't notify player of companion-hero improvements
				return;
			}
			if (CurrentFloor() == Game.Lair) {
				Game.GameUI.GetControlBar().GetHeroIndicator(Spawn.source).ToggleAlert(true, 1);
			} else if (CurrentFloor() == Game.BottomConstructedFloor()) {
				Game.GameUI.GetControlBar().GetHeroIndicator(Spawn.source).ToggleAlert(true, 0);
			} else {
				Game.GameUI.GetControlBar().GetHeroIndicator(Spawn.source).ToggleAlert(false);
			}
			
		};
	}
	
	void OnDestroy () {
		// Unsubscribes the click handler added in Init, so the input manager stops calling into a
		// destroyed hero.
		if (manager != null) {
			manager.onClick -= new WombatInputEventHandler(Hook_Click);
		}
	}
	
	#region Input
	public void Hook_Click (System.Object sender, WombatInputEvent e) {
		if (Game.SpellLoaded() || !Game.IsActive()) {
			return;
		}
		// Ignores taps on heroes without AI and drags where the pointer moved.
		if (!aiEnabled || e.moved) {
			return;
		}
		if (e.IsWithin (collider2D.bounds)) {
			e.ValidateCallback(new WombatInputEventCallback(Callback_Click), transform.position.z);
		}
	}
	
	public void Callback_Click (WombatInputEvent e) {
		Game.GameUI.ShowHeroInfoUI(this);
		Game.GetHintManager().Deactivate(EDHintManager.ID_TAP_HERO, true);
		if (heroClass == ED_HERO_CLASSES.Rogue && IsStealthed()) {
			Game.GetHintManager().Deactivate(EDHintManager.ID_STEALTHED_HERO, true);
		}
	}
	#endregion
	
	public void Init () {
		base.Init();
		manager.onClick += new WombatInputEventHandler(Hook_Click);
	}
	
	public void Update () {
		base.Update();
	}
	
	public void Hook_Spawn(System.Object sender, EDActorEvent e)
	{
		int level = StatLevel();
		foreach (EDActorNotify actorNotify in levelNotifies) {
			if (actorNotify.level == level) {
				Game.Notify(this, actorNotify.main, actorNotify.sub, false, null);
			}
		}
	}
	
	public void Hook_BeforeDeath (System.Object sender, EDActorDeathEvent e) {
		Game.AudioReward();
		Game.statHeroesKilled++;
		Game.RequireUIUpdate();
	}

	/*
	 * Return a hero active member (Not possible for the lair unit) who is further down that floor this
	 * hero is using right now.
	 */
	public EDActorHero FindHeroFurtherDown () {
		// Tracks the highest floor level seen, starting from this hero's own, so a hero is
		// returned only if its floor level is strictly greater. Otherwise the result is null.
		int deepestFloor = CurrentFloor().level;
		EDActorHero foundHero = null;
		
		// Iterate through active heroes
		int activeHeroFloorLevel;
		foreach (EDHeroSpawn spawn in Spawner.GetHeroes().Values) {
			if (spawn.Actor == null || spawn.Actor.dead) {
				continue;
			}
			activeHeroFloorLevel = spawn.Actor.CurrentFloor().level;
			if (activeHeroFloorLevel > deepestFloor) {
				deepestFloor = activeHeroFloorLevel;
				foundHero = spawn.Actor;
			}
		}
		
		return foundHero;
	}
}
