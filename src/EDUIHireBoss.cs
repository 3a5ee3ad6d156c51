/*
 * A dialog that offers a pending boss spawn to the player. SetPending stores the spawn, shows the
 * boss's stats and its cost scaled to the floor level, and names the unit it would replace. Hire
 * checks that the floor can house units, spends the gold, adds the boss and validates the spawn.
 * Close rejects the spawn by invalidating it, while Delay only closes the dialog.
 */
using UnityEngine;

public class EDUIHireBoss : WombatElement
{
	public GameObject testActor;
	
	private WombatLabel labelName;
	private WombatLabel labelType;
	private WombatLabel labelInfo;
	
	private WombatLabel labelStatHealth;
	private WombatLabel labelStatAttack;
	private WombatLabel labelStatRange;
	private WombatLabel labelStatCapacity;
	private WombatLabel labelStatSpeed;
	private WombatLabel labelStatCost;
	
	private WombatLabel labelTooltip;
	
	private WombatButton buttonHire;
	private WombatButton buttonClose;
	private WombatButton buttonDelay;
	
	private GameObject targetActor;
	private EDActorBoss targetActorInstance;
	private EDGame Game;
	
	private SpriteRenderer portrait;
	
	private int cost;
	
	/// <summary>
	/// Must be set before SetActor or SetInfo runs, because both read its floor level to compute
	/// the cost.
	/// </summary>
	public EDBossSpawnPending pendingSpawn;
	
	void Awake()
	{
		Setup();
	}
	
	// Use this for initialization
	void Start ()
	{
		Init();	
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	public void Setup()
	{
		base.Setup();

		labelName = FindChild<WombatLabel>("label-name");
		labelType = FindChild<WombatLabel>("label-type");
		labelInfo = FindChild<WombatLabel>("label-info");
		
		labelStatHealth = FindChild<WombatLabel>("label-health");
		labelStatAttack = FindChild<WombatLabel>("label-attack");
		labelStatRange = FindChild<WombatLabel>("label-range");
		labelStatCapacity = FindChild<WombatLabel>("label-capacity");
		labelStatSpeed = FindChild<WombatLabel>("label-speed");
		labelStatCost = FindChild<WombatLabel>("label-cost");
		labelTooltip = FindChild<WombatLabel>("label-tooltip");
		
		buttonHire = FindChild<WombatButton>("button-ok");
		buttonClose = FindChild<WombatButton>("button-cancel");
		buttonDelay = FindChild<WombatButton>("button-delay");
		
		portrait = transform.Find("portrait").GetComponent<SpriteRenderer>();
		
		Game = ((EDGame)manager.Game);
	}
	
	public void Init()
	{
		base.Init();
		
		Game = ((EDGame)manager.Game);
		if(testActor != null)
		{
			SetActor(testActor);
		}
		
		buttonHire.onClick += Hook_HireClick;
		buttonClose.onClick += Hook_CloseClick;
		buttonDelay.onClick += Hook_DelayClick;
	}
	
	public override void Prepare()
	{
		if(targetActorInstance != null)
		{
			targetActorInstance = null;
		}
		targetActor = null;
	}
	
	public void SetActor(GameObject actorPrefab)
	{
		targetActor = actorPrefab;
		// A temporary instance is created only to read the boss's stats and is destroyed at the
		// end of this method. Unity destroys objects at the end of the frame, so SetPending can
		// still read its name afterwards.
		targetActorInstance = (Instantiate(actorPrefab) as GameObject).GetComponent<EDActorBoss>();
		SetInfo(targetActorInstance);
		
		// All stat labels reopen before the type-specific ones close, so a previous boss's layout
		// does not carry over.
		labelStatAttack.Show();
		labelStatCapacity.Show();
		labelStatRange.Show();
		labelStatSpeed.Show();
		
		// Melee hides speed, capacity and range; ranged hides speed and capacity; gatherer hides
		// attack and range; plunderer hides range; invader and patrol hide range and capacity.
		switch(targetActorInstance.type)
		{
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
		GameObject.Destroy(targetActorInstance.gameObject);
	}
	
	public void SetInfo(EDActorBoss actor)
	{
		// Cost is the boss's scaled cost at the pending floor's level, and it is the amount Hire
		// spends.
		cost = actor.StatCostScaled(pendingSpawn.Floor.level);
		
		labelName.SetText(actor.name);
		labelType.SetText(actor.ResolveUnitType(false));
		labelInfo.SetText(actor.info);
		
		labelStatCost.SetText(cost);
		labelStatAttack.SetText(actor.statBaseAttack.ToString());
		labelStatSpeed.SetText(actor.StatDisplaySpeed().ToString());
		labelStatHealth.SetText(actor.statBaseHealth.ToString());
		labelStatCapacity.SetText(actor.statBaseCapacity.ToString());
		labelStatRange.SetText(actor.statBaseRange.ToString());
		
		portrait.sprite = actor.portraitSprite;
		
		// Melee and ranged attackers share one colour; other types leave the colour unchanged.
		switch(actor.type)
		{
			case ED_UNIT_TYPES.AttackerMelee:
			case ED_UNIT_TYPES.AttackerRange:
				labelType.SetColor(Game.colorUnitTypeAttacker);
				break;
			case ED_UNIT_TYPES.Gatherer:
				labelType.SetColor(Game.colorUnitTypeGatherer);
				break;
			case ED_UNIT_TYPES.Invader:
				labelType.SetColor(Game.colorUnitTypeInvader);
				break;
			case ED_UNIT_TYPES.Plunderer:
				labelType.SetColor(Game.colorUnitTypePlunderer);
				break;
			case ED_UNIT_TYPES.Patrol:
				labelType.SetColor(Game.colorUnitTypePatrol);
				break;
		}
	}
	
	public bool Hire()
	{
		if(pendingSpawn != null)
		{
			Debug.Log("Hiring " + pendingSpawn.Floor + " " + cost);
			// Only floors with a units behaviour can take a boss.
			EDFloorBehaviourUnits b = pendingSpawn.Floor.GetComponent<EDFloorBehaviourUnits>();
			if(b == null)
			{
				Game.GameUI.Notify("This floor cannot house a boss encounter.", string.Empty, false, null);
				return false;
			}else if(Game.SpendGold(cost))
			{
				b.AddBoss(pendingSpawn.actor);
				pendingSpawn.Validate(b);
				Game.statBossesHired++;
				// Score grows with the price: HIRE_BOSS times the gold spent.
				Game.IncreaseScore(EDScoreTable.HIRE_BOSS * cost);
				// The control bar's hire-boss button is refreshed for this spawn after both a hire
				// and a rejection.
				Game.GameUI.GetControlBar().ToggleHireBossButton(pendingSpawn);
				return true;
			}
		}
		return false;
	}

	public void SetPending(EDBossSpawnPending pending)
	{
		pendingSpawn = pending;
		
		SetActor(pending.actor);
		
		EDFloorBehaviourUnits b = pending.Floor.GetComponent<EDFloorBehaviourUnits>();
		
		string floorText = string.Empty;
		// Slot 1 of the floor's current spawns is the unit named as replaced; an empty slot adds
		// no text.
		if(b.GetCurrentSpawns()[1] != null)
			floorText = "It will replace '" + b.GetCurrentSpawns()[1].name + "'";
		
		labelTooltip.SetText(targetActorInstance.name + " wants to establish a lair on " + pending.Floor.name + " Lvl " + pending.Floor.level +  "! Allow it? " + floorText);
	}
	
	
	public void Hook_CloseClick(object sender, WombatInputEvent e)
	{
		if(pendingSpawn != null)
		{
			pendingSpawn.Invalidate();
			Game.GameUI.GetControlBar().ToggleHireBossButton(pendingSpawn);
		}
		Close();
	}
	public void Hook_HireClick(object sender, WombatInputEvent e)
	{
		// The dialog closes whether or not the hire succeeds, and a failed hire leaves the spawn
		// pending.
		Hire();
		Close();
	}
	
	public void Hook_DelayClick(object sender, WombatInputEvent e)
	{
		// Delay leaves the pending spawn untouched.
		Close();
	}
}
