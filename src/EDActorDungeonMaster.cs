/*
 * The dungeon master actor, whose level grows with the number of heroes killed. It copies its
 * health to the control bar on every damage and heal. Just before it dies, it ends the game as a
 * defeat. When the floor level changes, it posts every configured notice that matches its current
 * level.
 */
using UnityEngine;

public class EDActorDungeonMaster : EDActorBase {
	public EDActorNotify[] levelNotifies;
	
	void Start () {
		Init();
	}
	
	public void Update () {
		base.Update();
	}
	
	public void Init () {
		base.Init();
		onDamage+=new EDActorDamageEventHandler(this.UpdateUIOnDamageHook);
		onHeal+=new EDActorHealEventHandler(this.UpdateUIOnHealHook);
		beforeDeath+=new EDActorDeathEventHandler(this.Hook_Death);
		Game.onFloorLevelChange+=new EDGameEventHandler(this.Hook_LevelChange);
	}
	
	public int FloorLevel () {
		return Home.Floor.level;
	}
	
	public float StatExp () {
		if (StatLevel() == Game.playerMaxLevel) {
			return 0;			
		}
		// Returns progress toward the next level in thirds. With 7 kills, 7 % 3 = 1 gives 0.33,
		// and a multiple of 3 gives 0.
		return 0.33f * (Game.statHeroesKilled % 3f);
	}
	
	public override int StatLevel()
	{
		// Take 3 heroes slain to be a generation
		int level = Mathf.FloorToInt(Game.statHeroesKilled / 3f) + 1;
		// Caps the level. For example, 9 kills gives 9/3+1 = 4, which is lowered to playerMaxLevel
		// if that is smaller.
		if (level > Game.playerMaxLevel) {
			level = Game.playerMaxLevel;
		}
		return level;
	}
	
	#region Combat
	public void UpdateUIOnDamageHook (System.Object Sender, EDActorDamageEvent e) {
		Game.GameUI.GetControlBar().UpdateStatHealth(StatHealth(), StatMaxHealth());
	}
	
	public void UpdateUIOnHealHook (System.Object sender, EDActorHealEvent e) {
		Game.GameUI.GetControlBar().UpdateStatHealth(StatHealth(), StatMaxHealth());
	}
	
	public void Hook_Death (System.Object sender, EDActorDeathEvent e) {
		e.Actor.Game.GameOver(ED_GAMEOVER_REASON.Defeat);
	}
	#endregion
	
	public void Hook_LevelChange (System.Object sender, EDGameEvent e) {
		int level = StatLevel();
		foreach (EDActorNotify actorNotify in levelNotifies) {
			if (actorNotify.level == level) {
				Game.Notify(this, actorNotify.main, actorNotify.sub, false, null);
			}
		}
	}
}
