/*
 * Tracks one hero slot: its current actor, its alive or dead state, its level and a respawn
 * countdown that each Respawn call ticks down.
 */
using UnityEngine;

public class EDHeroSpawn {

	public EDActorHero Actor;
	public ED_HERO_SPAWN_STATE state;
	public float respawnAt;
	public float respawnDuration;
	public int level = 1;
	public int source;

	public EDHeroSpawn(EDActorHero A, ED_HERO_SPAWN_STATE s, float rd, int src){
		source = src;
		respawnDuration = rd;
		SetActor(A);
		SetState(s);
		if (A != null) {
			A.Spawn = this;	
		}
	}

	public void SetActor(EDActorHero A){
		Actor = A;
	}

	public void SetState(ED_HERO_SPAWN_STATE s){
		state = s;
		if (state == ED_HERO_SPAWN_STATE.Dead) {
			// The countdown restarts from respawnDuration every time the slot dies.
			respawnAt = respawnDuration;
			if (Actor != null) {
				Actor.DisableAI();
			}
		}

	} 

	/// <summary>
	/// Each call on a dead slot subtracts 1; with respawnDuration 30, the thirtieth call flips the
	/// slot to Alive and returns true. Alive slots return false.
	/// </summary>
	public bool Respawn(){
		if (state == ED_HERO_SPAWN_STATE.Dead) {
			respawnAt--;
		}
		if (state == ED_HERO_SPAWN_STATE.Dead && respawnAt <= 0){

			SetState(ED_HERO_SPAWN_STATE.Alive);
			return true;
		}
		return false;
	}
}
