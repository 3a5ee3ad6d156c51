/*
 * Shows a floor's level beside an optional icon; the level text is written when the floor raises
 * onChange, not when the floor is assigned.
 */
using System;
using UnityEngine;

public class EDUIFloorLabel : WombatElement {
	private SpriteRenderer icon;
	
	private WombatLabel labelLevel;
	
	private EDFloor Floor = null;
	
	public EDUIFloorLabel() : base() {
		
	}
	
	void Awake(){
		Setup();
	}
	
	void Start(){
		Init();
	}
	
	public void Setup(){
		base.Setup();
		
		labelLevel = FindChild<WombatLabel>("label");
		icon = transform.Find("icon").GetComponent<SpriteRenderer>();
	}
	
	public void SetFloor(EDFloor F){
		Floor = F;
		
		// Reads the level from the event's floor; each call adds one more handler.
		Floor.onChange += delegate(System.Object sender, EDFloorEvent e) {
			labelLevel.SetText(e.Floor.level.ToString());
		};
	}
	
	public void SetIcon(Sprite i){
		icon.sprite = i;
		
		// A null sprite hides the icon object.
		icon.gameObject.SetActive(i != null);
	}
}
