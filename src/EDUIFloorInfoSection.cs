/*
 * Holds four creature panels (creature-0 to creature-3) and fills them from a floor in one of
 * three ways: units of a given tier, bosses whose theme matches the floor, or the floor's single
 * trap. Each filler fills panels from index 0 in order and then blanks every remaining panel with
 * SetEmpty.
 */
using UnityEngine;

public class EDUIFloorInfoSection : WombatElement {
	private EDUIFloorInfoCreaturePanel[] creature;

	public EDUIFloorInfoSection() : base() {
		
	}
	
	void Start(){
		Init();
	}
	
	void Awake(){
		Setup();
	}
	
	public void Setup(){
		base.Setup ();

		creature = new EDUIFloorInfoCreaturePanel[4];
		
		for(int n = 0; n < 4; n++){
			creature[n] = FindChild<EDUIFloorInfoCreaturePanel>("creature-" + n);
		}
	}
	
	public void SetFromCreatureTier(EDFloor Floor, int tier){
		EDFloorBehaviourUnits FB = Floor.GetComponent<EDFloorBehaviourUnits>();
		int n = 0;
		
		if(FB != null){
			// One panel per prefab in the pool, in pool order.
			foreach(GameObject prefab in FB.unitPool){
				creature[n].SetActorFromPrefab(prefab, tier);
				n++;
			}
		}
		
		for(; n < 4; n++){
			creature[n].SetEmpty();
		}
	}
	
	public void SetFromBoss(EDFloor Floor){
		EDGame G = (EDGame)manager.Game;
		
		int n = 0;
		
		// Only bosses from the game's boss spawner pool whose theme equals the floor's theme are
		// shown.
		foreach(EDBossSpawnPrefab prefab in G.GetComponent<EDBossSpawner>().pool){
			if(prefab.theme == Floor.theme){
				creature[n].SetActorFromPrefab(prefab.actor);
				n++;
			}
		}
		
		for(; n < 4; n++){
			creature[n].SetEmpty();
		}
	}
	
	public void SetFromTrap(EDFloor Floor){
		EDFloorBehaviourUnits FB = Floor.GetComponent<EDFloorBehaviourUnits>();
		int n = 0;
		
		if(FB != null){
			// The trap goes in panel 0; panels 1 to 3 are blanked.
			creature[n].SetActorFromPrefab(FB.trap);
			n++;
		}
		
		for(; n < 4; n++){
			creature[n].SetEmpty();
		}
	}
}
