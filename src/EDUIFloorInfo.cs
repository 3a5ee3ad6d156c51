/*
 * Shows a floor's details in five tabbed sections: three creature tiers, traps and bosses.
 * SetFloor spawns a temporary copy of the floor prefab, lets each section read it, then destroys
 * it. Clicking a tab calls ToggleSection, which first closes every section and marks every tab
 * inactive, then opens the chosen one, so at most one section is open. Bounds are recomputed each
 * time the view is shown.
 */
using System;
using UnityEngine;

using Object = UnityEngine.Object;

public class EDUIFloorInfo : WombatElement {
	private EDUIFloorInfoSection sectionTier1;
	private EDUIFloorInfoSection sectionTier2;
	private EDUIFloorInfoSection sectionTier3;
	private EDUIFloorInfoSection sectionTraps;
	private EDUIFloorInfoSection sectionBosses;
	
	private WombatButton tabTier1;
	private WombatButton tabTier2;
	private WombatButton tabTier3;
	private WombatButton tabTraps;
	private WombatButton tabBosses;
	
	/// <summary>
	/// Tab sprites swapped onto each tab's SpriteRenderer to mark the open section.
	/// </summary>
	public Sprite spriteTabActive;
	public Sprite spriteTabInactive;
	
	public EDUIFloorInfo() : base() {
		
	}
	
	void Start(){
		Init();
	}
	
	void Awake(){
		Setup();
	}
	
	public void Setup(){
		base.Setup ();
		
		sectionTier1 = FindChild<EDUIFloorInfoSection>("tier-1");
		sectionTier2 = FindChild<EDUIFloorInfoSection>("tier-2");
		sectionTier3 = FindChild<EDUIFloorInfoSection>("tier-3");
		sectionTraps = FindChild<EDUIFloorInfoSection>("traps");
		sectionBosses = FindChild<EDUIFloorInfoSection>("bosses");
		
		tabTier1 = FindChild<WombatButton>("tab-tier-1");
		tabTier2 = FindChild<WombatButton>("tab-tier-2");
		tabTier3 = FindChild<WombatButton>("tab-tier-3");
		tabTraps = FindChild<WombatButton>("tab-traps");
		tabBosses = FindChild<WombatButton>("tab-bosses");
		
		// Each tab passes its fixed section index 0 to 4 to ToggleSection.
		tabTier1.onClick += delegate(System.Object sender, WombatInputEvent e) {
			ToggleSection(0);
		};
		
		tabTier2.onClick += delegate(System.Object sender, WombatInputEvent e) {
			ToggleSection(1);
		};
		
		tabTier3.onClick += delegate(System.Object sender, WombatInputEvent e) {
			ToggleSection(2);
		};
		
		tabTraps.onClick += delegate(System.Object sender, WombatInputEvent e) {
			ToggleSection(3);
		};
		
		tabBosses.onClick += delegate(System.Object sender, WombatInputEvent e) {
			ToggleSection(4);
		};
		
		onShow += delegate(System.Object sender, WombatElementEvent e) {
			UpdateBounds(true);
		};
	}
	
	public void Init(){
		base.Init();
	}
	
	public void SetFloor(GameObject floorPrefab){
		// The prefab is instantiated only so its components can be read; the copy is destroyed
		// once every section has filled itself.
		EDFloor Floor = ((GameObject)Object.Instantiate(floorPrefab)).GetComponent<EDFloor>();
		
		// Tier 0, 1 and 2 pick the base creature or one or two steps along its upgradesTo chain.
		sectionTier1.SetFromCreatureTier(Floor, 0);
		sectionTier2.SetFromCreatureTier(Floor, 1);
		sectionTier3.SetFromCreatureTier(Floor, 2);
		sectionTraps.SetFromTrap(Floor);
		sectionBosses.SetFromBoss(Floor);
		
		Destroy(Floor.gameObject);
	}
	
	public void CloseAllSections(){
		sectionTier1.Close();
		sectionTier2.Close();
		sectionTier3.Close();
		sectionTraps.Close();
		sectionBosses.Close();
		
		tabTier1.GetComponent<SpriteRenderer>().sprite = spriteTabInactive;
		tabTier2.GetComponent<SpriteRenderer>().sprite = spriteTabInactive;
		tabTier3.GetComponent<SpriteRenderer>().sprite = spriteTabInactive;
		tabTraps.GetComponent<SpriteRenderer>().sprite = spriteTabInactive;
		tabBosses.GetComponent<SpriteRenderer>().sprite = spriteTabInactive;
	}
	
	/// <summary>
	/// An index outside 0 to 4 leaves every section closed and every tab inactive.
	/// </summary>
	public void ToggleSection(int s){
		CloseAllSections();
		
		if(s == 0){
			tabTier1.GetComponent<SpriteRenderer>().sprite = spriteTabActive;
			sectionTier1.Show();
		} else if(s == 1){
			tabTier2.GetComponent<SpriteRenderer>().sprite = spriteTabActive;
			sectionTier2.Show();
		} else if(s == 2){
			tabTier3.GetComponent<SpriteRenderer>().sprite = spriteTabActive;
			sectionTier3.Show();
		} else if(s == 3){
			tabTraps.GetComponent<SpriteRenderer>().sprite = spriteTabActive;
			sectionTraps.Show();
		} else if(s == 4){
			tabBosses.GetComponent<SpriteRenderer>().sprite = spriteTabActive;
			sectionBosses.Show();
		}
	}
}
