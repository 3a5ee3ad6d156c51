/*
 * Fills one creature card from an actor prefab: name, type, info, the stats that fit its unit type
 * and either a portrait sprite (traps) or a live copy of the unit's visual. Each prefab is
 * instantiated only to read its values and the copy is destroyed afterwards, while the created
 * visual or portrait stays as a child of the panel until the next fill or SetEmpty. The tiered
 * overload walks the upgradesTo chain before calling the plain one.
 */
using UnityEngine;

public class EDUIFloorInfoCreaturePanel : WombatElement {
	private WombatLabel labelName;
	private WombatLabel labelType;
	private WombatLabel labelInfo;
	
	private WombatLabel labelStatHealth;
	private WombatLabel labelStatAttack;
	private WombatLabel labelStatRange;
	private WombatLabel labelStatCapacity;
	private WombatLabel labelStatSpeed;
	
	/// <summary>
	/// Visual and portrait are the only objects this panel creates and keeps; each fill or SetEmpty
	/// destroys the previous ones.
	/// </summary>
	private EDUnitBase visual = null;
	private GameObject portrait = null;

	public EDUIFloorInfoCreaturePanel() : base() {
		
	}
	
	void Start(){
		Init();
	}
	
	void Awake(){
		Setup();
	}
	
	public void Setup(){
		base.Setup ();
		
		labelName = FindChild<WombatLabel>("label-name");
		labelType = FindChild<WombatLabel>("label-type");
		labelInfo = FindChild<WombatLabel>("label-info");
		
		labelStatHealth = FindChild<WombatLabel>("label-health");
		labelStatAttack = FindChild<WombatLabel>("label-attack");
		labelStatRange = FindChild<WombatLabel>("label-range");
		labelStatCapacity = FindChild<WombatLabel>("label-capacity");
		labelStatSpeed = FindChild<WombatLabel>("label-speed");
	}
	
	/// <summary>
	/// For tier 1 or 2 the prefab must carry EDActorManagable; without it the panel is left as it
	/// was. Tier 2 instantiates the tier 1 upgrade only to read its own upgradesTo, e.g. base, then
	/// its upgrade, then that upgrade's upgrade.
	/// </summary>
	public void SetActorFromPrefab(GameObject prefab, int tier){
		if(tier == 0){
			SetActorFromPrefab(prefab);
		} else {
			EDActorManagable ActorM = ((GameObject)Instantiate(prefab)).GetComponent<EDActorManagable>();
			if(ActorM != null){
				if(tier == 1){
					SetActorFromPrefab(ActorM.upgradesTo);
				} else if(tier == 2){
					EDActorManagable ActorM2 = ((GameObject)Instantiate(ActorM.upgradesTo)).GetComponent<EDActorManagable>();
					SetActorFromPrefab(ActorM2.upgradesTo);
					
					Destroy(ActorM2.gameObject);
				}
				
				Destroy(ActorM.gameObject);
			}
		}
	}
	
	public void SetEmpty(){
		labelName.Close();
		labelType.Close();
		labelInfo.Close();
		
		labelStatAttack.Close();
		labelStatSpeed.Close();
		labelStatHealth.Close();
		labelStatCapacity.Close();
		labelStatRange.Close();
		
		if(visual != null){
			Destroy(visual.gameObject);
		}
		
		if(portrait != null){
			Destroy(portrait);
		}
	}
	
	/// <summary>
	/// A null prefab returns early and leaves the current card unchanged, so callers needing a
	/// blank card use SetEmpty.
	/// </summary>
	public void SetActorFromPrefab(GameObject prefab){
		if(prefab == null){
			return;
		}
		
		if(visual != null){
			Destroy(visual.gameObject);
		}
		
		if(portrait != null){
			Destroy(portrait);
		}
		
		// Temporary instance used only to read the actor's data; it is destroyed at the end.
		EDActorBase Actor = ((GameObject)Instantiate(prefab)).GetComponent<EDActorBase>();
		EDGame G = Actor.Game;
		
		labelName.SetText(Actor.name);
		labelInfo.SetText(Actor.info);

        labelName.Show();
		labelType.Show();
		labelInfo.Show();
		
		// Traps show no stats and use a flat portrait in place of an animated visual.
		if(Actor.type == ED_UNIT_TYPES.Trap){
			labelStatHealth.Close();
			labelStatAttack.Close();
			labelStatCapacity.Close();
			labelStatRange.Close();
			labelStatSpeed.Close();
			
			EDActorTrap T = (EDActorTrap)Actor;
			
			labelType.SetText(T.isSupportStructure ? "Support Structure" : "Trap");
			
			// Portrait is a new child object with a fixed scale and local position on the card.
			portrait = new GameObject("portrait");
			SpriteRenderer PortraitSprite = portrait.AddComponent<SpriteRenderer>();
			PortraitSprite.sprite = T.portraitSprite;
			PortraitSprite.transform.parent = transform;
			PortraitSprite.transform.localScale = new Vector3(0.64f, 0.89f, 1.0f);
			PortraitSprite.transform.localPosition = new Vector3(-2.84f, 0.0f, -1.0f);
		} else {
			visual = ((GameObject)Instantiate(Actor.visual)).GetComponent<EDUnitBase>();
			
			labelType.SetText(Actor.ResolveUnitType());	
			
			// All five stat labels are shown first, then the second switch closes the ones that do
			// not apply to the type.
			labelStatHealth.Show();
			labelStatAttack.Show();
			labelStatCapacity.Show();
			labelStatRange.Show();
			labelStatSpeed.Show();
			
			labelStatAttack.SetText(Actor.statBaseAttack.ToString());
			labelStatSpeed.SetText(Actor.StatDisplaySpeed().ToString());
			labelStatHealth.SetText(Actor.statBaseHealth.ToString());
			labelStatCapacity.SetText(Actor.statBaseCapacity.ToString());
			labelStatRange.SetText(Actor.statBaseRange.ToString());
			
			// Unit types not listed keep whatever label colour they already had.
			switch(Actor.type){
				case ED_UNIT_TYPES.AttackerMelee:
				case ED_UNIT_TYPES.AttackerRange:
					labelType.SetColor(G.colorUnitTypeAttacker);
					break;
				case ED_UNIT_TYPES.Gatherer:
					labelType.SetColor(G.colorUnitTypeGatherer);
					break;
				case ED_UNIT_TYPES.Invader:
					labelType.SetColor(G.colorUnitTypeInvader);
					break;
				case ED_UNIT_TYPES.Plunderer:
					labelType.SetColor(G.colorUnitTypePlunderer);
					break;
				case ED_UNIT_TYPES.Patrol:
					labelType.SetColor(G.colorUnitTypePatrol);
					break;
			}
			
			// E.g. AttackerRange keeps health, attack and range; Gatherer keeps health, speed and
			// capacity.
			switch(Actor.type){
				case ED_UNIT_TYPES.AttackerMelee:
					labelStatSpeed.Close();
					labelStatCapacity.Close();
					labelStatRange.Close();
				break;
				case ED_UNIT_TYPES.AttackerRange:
					labelStatSpeed.Close();
					labelStatCapacity.Close();
				break;
				case ED_UNIT_TYPES.Gatherer:
					labelStatAttack.Close();
					labelStatRange.Close();
				break;
				case ED_UNIT_TYPES.Plunderer:
					labelStatRange.Close();
				break;
				case ED_UNIT_TYPES.Invader:
				case ED_UNIT_TYPES.Patrol:
					labelStatRange.Close();
					labelStatCapacity.Close();
				break;
			}
			
			// The visual is parented to the panel so it moves with the card, then placed at a
			// fixed offset.
			visual.transform.parent = transform;
			visual.Move(-3.0f, -0.4f, -1.0f);
			visual.flipDirection = 1;
		}
		
		Destroy(Actor.gameObject);
	}
}
