using UnityEngine;
using System;
using System.Collections.Generic;

public class EDUIHeroIndicatorButton : WombatButton
{
	private EDActorHero actor;
	private WombatElement iconDead;
	private WombatElement iconUnknown;
	private WombatLabel labelTime;
	private WombatElement iconHeroHead;
	private WombatElement overlayWarning;
	private float nextUpdateAt;
	public int idx;
	public int warningLevel = -1;

	public Sprite warningSpriteHigh;
	public Sprite warningSpriteLow;

	private SpriteRenderer spriteRenderer;
	public Material materialNormal;
	public Material materialLevel1;
	public Material materialLevel2;
	
	// Use this for initialization
	void Start ()
	{
		Init();
	}
	
	void Awake ()
	{
		Setup();
	}
	public void Setup()
	{
		base.Setup();
		
		iconDead = FindChild<WombatElement>("icon-dead");
		iconUnknown = FindChild<WombatElement>("icon-unknown");
		labelTime = FindChild<WombatLabel>("label-time");
		iconHeroHead = FindChild<WombatElement>("icon-hero");
		overlayWarning = FindChild<WombatElement>("warning");
		spriteRenderer = GetComponent<SpriteRenderer>();
		
		onClick += delegate(object sender, WombatInputEvent e)
		{
			EDGame g = (EDGame)manager.Game;
			if(actor != null)
			{
				g.ScrollToActor(actor, 0f);
				g.DeactivateHint(EDHintManager.ID_HERO_INDICATOR_ALIVE);
			}else{
				EDHeroSpawner hs = g.GetHeroSpawner();
				hs.InstantRespawn(idx);
				g.DeactivateHint(EDHintManager.ID_HERO_INDICATOR_DEAD);
			}
		};
	}
	
	public void SetDead()
	{
		actor = null;
		spriteRenderer.material = materialNormal;
		iconDead.Show();
		labelTime.Show();
		iconUnknown.Close();
		iconHeroHead.Close();
		overlayWarning.Close();
	}
	
	public void SetUnknown()
	{
		actor = null;
		spriteRenderer.material = materialNormal;
		iconUnknown.Show();
		labelTime.Show();
		iconDead.Close();
		iconHeroHead.Close();
		overlayWarning.Close();
	}
	
	public void SetHero(EDActorHero hero)
	{
		actor = hero;
		spriteRenderer.material = materialNormal;
		iconUnknown.Close();
		labelTime.Close();
		iconDead.Close();
		overlayWarning.Close();
		iconHeroHead.Show();
		iconHeroHead.GetComponent<SpriteRenderer>().sprite = hero.indicatorIcon;
	}
	
	public void ActionText(ED_ACTION_TEXT type, string txt)
	{
		EDGame g = (EDGame)manager.Game;
		
		g.ActionText(transform.parent, type, txt, new Vector3(transform.localPosition.x, transform.localPosition.y, -0.5f), 0f, null, WOMBAT_ACTION_TEXT_CURVE.Up);
	}
	
	public void ToggleAlert(bool b, int level = 0)
	{
		if(b == false)
		{
			spriteRenderer.material = materialNormal;
			overlayWarning.Close();
			warningLevel = 0;
		}else{
			if(level == 0)
			{
				spriteRenderer.material = materialLevel1;
				overlayWarning.GetComponent<SpriteRenderer>().sprite = warningSpriteLow;
				ActionText(ED_ACTION_TEXT.Damage, "Close to Lair");
				warningLevel = 1;
			}else{
				spriteRenderer.material = materialLevel2;
				overlayWarning.GetComponent<SpriteRenderer>().sprite = warningSpriteHigh;
				ActionText(ED_ACTION_TEXT.DamageCrit, "Entered Lair");
				warningLevel = 2;
			}
			overlayWarning.Show();
		}
	}
	
	public void SetTime(int n)
	{
		if(n > 0)                                 
		{
			labelTime.SetText(n.ToString("D2"));
		}else{
			labelTime.SetText("...");
		}
	}
}


[Serializable]
public class EDUIHeroInfoPanelPrefab
{
	public ED_HERO_CLASSES heroClass;
	public GameObject prefab;
}

public class EDUIHeroInfo : WombatElement
{
	public EDUIHeroInfoPanelPrefab[] prefabs;
	private WombatButton buttonClose;
	private EDUIHeroInfoPanel panel;
	
	private Dictionary<ED_HERO_CLASSES, EDUIHeroInfoPanelPrefab> prefabsDict;
	
	// Use this for initialization
	void Start ()
	{
		Init();
	}
	
	void Awake ()
	{
		Setup();
	}
	public void Setup()
	{
		base.Setup();
		
		prefabsDict = new Dictionary<ED_HERO_CLASSES, EDUIHeroInfoPanelPrefab>();
		
		buttonClose = FindChild<WombatButton>("button-close");
		
		foreach(EDUIHeroInfoPanelPrefab p in prefabs)
			prefabsDict[p.heroClass] = p;
	}
	public void Init()
	{
		base.Init();
		
		buttonClose.onClick += delegate(object sender, WombatInputEvent e)
		{                                        
			Close();
		};
	}
	
	public void Set(EDActorHero actor)
	{
		if(panel != null)
			GameObject.Destroy(panel.gameObject);
		
		EDUIHeroInfoPanelPrefab p;
		prefabsDict.TryGetValue(actor.heroClass, out p);
		if(p == null)
		{
			Debug.Log("Couldnt load hero info prefab");
			return;
		}
		panel = (Instantiate(p.prefab) as GameObject).GetComponent<EDUIHeroInfoPanel>();
		panel.transform.parent = this.transform;
		panel.transform.localPosition = new Vector3(0, 0, -0.1f);
		panel.Set(actor);
	}
}

public class EDUIHeroInfoPanel : WombatElement
{
	public GameObject[] portraits;
	
	private WombatLabel labelName;
	private WombatLabel labelType;
	private WombatLabel labelLevel;
	private WombatLabel labelInfo;
	
	private WombatLabel labelStatHealth;
	private WombatLabel labelStatAttack;
	private WombatLabel labelStatRange;
	private WombatLabel labelStatSpeed;
	
	private WombatLabel labelModHealth;
	private WombatLabel labelModAttack;
	private WombatLabel labelModRange;
	private WombatLabel labelModSpeed;
	
	// Use this for initialization
	void Start ()
	{
		Init();
	}
	
	void Awake ()
	{
		Setup();
	}
	public void Setup()
	{
		base.Setup();
		
		labelName = FindChild<WombatLabel>("label-name");
		labelType = FindChild<WombatLabel>("label-type");
		labelLevel = FindChild<WombatLabel>("label-level");
		labelInfo = FindChild<WombatLabel>("label-info");
		
		labelStatHealth = FindChild<WombatLabel>("label-health");
		labelStatAttack = FindChild<WombatLabel>("label-attack");
		labelStatRange = FindChild<WombatLabel>("label-range");
		labelStatSpeed = FindChild<WombatLabel>("label-speed");
		
		labelModHealth = FindChild<WombatLabel>("label-mod-health");
		labelModAttack = FindChild<WombatLabel>("label-mod-attack");
		labelModRange = FindChild<WombatLabel>("label-mod-range");
		labelModSpeed = FindChild<WombatLabel>("label-mod-speed");
	}
	public void Set(EDActorHero actor)
	{
		GameObject portrait = (Instantiate(portraits[actor.tier-1]) as GameObject);
		portrait.transform.parent = this.transform;
		portrait.transform.localScale = new Vector3(1.75f, 1.75f, 1f);
		portrait.transform.localPosition = new Vector3(-3.7f, 5.3f, -0.1f);
		
		labelName.SetText(actor.name);
		labelType.SetText(EDResolve.ResolveHeroType(actor.heroType));
		labelLevel.SetText("Level " + actor.StatLevel());
		
		labelStatAttack.SetText(Mathf.RoundToInt(actor.statBaseAttack));
		labelStatSpeed.SetText(Mathf.RoundToInt(actor.StatDisplaySpeed()));
		labelStatHealth.SetText(Mathf.RoundToInt(actor.statBaseHealth));
		labelStatRange.SetText(Mathf.RoundToInt(actor.statBaseRange));
		
		labelModAttack.Close();
		labelModHealth.Close();
		labelModRange.Close();
		labelModSpeed.Close();
		
		float attack = actor.StatCalcModifier(ED_STAT_TYPES.Attack);
		float health = actor.StatCalcModifier(ED_STAT_TYPES.Health);
		float speed = actor.StatCalcModifier(ED_STAT_TYPES.Speed);
		float range = actor.StatCalcModifier(ED_STAT_TYPES.Range);
		
		if(attack != 0 && labelStatAttack.IsActive())
		{
			labelModAttack.Show();
			labelModAttack.SetText(attack, true);
		}
		if(health > 0 && labelStatHealth.IsActive())
		{
			labelModHealth.Show();
			labelModHealth.SetText(health, true);
		}
		if(speed != 0 && labelStatSpeed.IsActive())
		{
			labelModSpeed.Show();
			labelModSpeed.SetText(actor.StatDisplaySpeed(speed), true);
		}
		if(range != 0 && labelStatRange.IsActive())
		{
			labelModRange.Show();
			labelModRange.SetText(range, true);
		}
	}

}

public class EDUIHintBubble : WombatElement
{
	public string hintId;
	private WombatLabel labelText;
	public EDHintManager hintManager;
	private GameObject proxy;
	private GameObject point;
	
	// Use this for initialization
	void Start ()
	{
		Init();
	}
	
	void Awake ()
	{
		Setup();
	}
	
	void OnDestroy()
	{
		Cleanup();
	}
	void Update()
	{
		if(proxy != null)
		{
			float newX = proxy.transform.position.x;
			
			Vector3 pos = transform.localPosition;
			if(newX < manager.left || newX > manager.right)
			{
				transform.localPosition = new Vector3(-collider2D.bounds.size.x, pos.y, pos.z);
				return;
			}
			
			float xCalcLeft = newX - collider2D.bounds.size.x/2f;
			float xCalcRight = newX + collider2D.bounds.size.x/2f;
			
			
			
			if(xCalcLeft < manager.left)
			{
				transform.localPosition = new Vector3(manager.left - xCalcLeft, pos.y, pos.z);
			}else if (xCalcRight > manager.right)
			{
				transform.localPosition = new Vector3(manager.right - xCalcRight, pos.y, pos.z);
			}else{
				transform.localPosition = new Vector3(0, pos.y, pos.z);
			}
			
			point.transform.position = new Vector3(newX, point.transform.position.y, point.transform.position.z);
		}
	}
	
	public void Setup()
	{
		base.Setup();
		labelText = FindChild<WombatLabel>("label-text");
		point = transform.Find("background").Find("point").gameObject;
		
		manager.onClick += Hook_Click;
	}
	public void Cleanup()
	{
		manager.onClick -= Hook_Click;
	}
	public void Hook_Click(object sender, WombatInputEvent e)
	{
		if(!IsActive() || e.moved)
			return;
		
		if(collider2D.bounds.Contains(e.SanePosition(collider2D.bounds)))
			e.ValidateCallback(Callback_Click, transform.position.z);
	}
	public void Callback_Click(WombatInputEvent e)
	{
		if(hintId != string.Empty && hintId != null)
		{
			hintManager.Deactivate(hintId, true);
			hintId = string.Empty;
		}
	}
	
	public void Set(string text)
	{
		labelText.SetText(text);
	}
	
	public void ShowAt(GameObject obj)
	{
		Show();
		
		transform.parent = obj.transform;
		transform.localPosition = new Vector3(0, collider2D.bounds.size.y, -0.1f);   
		proxy = obj;
	}
	
	public void ShowAt(GameObject obj, Vector3 offset)
	{
		ShowAt(obj);
		transform.localPosition += offset;
	}
	
	public void ShowAt(Vector3 pos)
	{
		Show();
		
		Move(pos.x, pos.y + collider2D.bounds.size.y, -19f);
		
		proxy = null;
	}
}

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
		targetActorInstance = (Instantiate(actorPrefab) as GameObject).GetComponent<EDActorBoss>();
		SetInfo(targetActorInstance);
		
		labelStatAttack.Show();
		labelStatCapacity.Show();
		labelStatRange.Show();
		labelStatSpeed.Show();
		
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
				Game.IncreaseScore(EDScoreTable.HIRE_BOSS * cost);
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
		Hire();
		Close();
	}
	
	public void Hook_DelayClick(object sender, WombatInputEvent e)
	{
		Close();
	}
}

public class EDUIHireTrapPanel : WombatButton
{
	public GameObject testActor;
	public bool manageMode;
	
	private WombatLabel labelName;
	private WombatLabel labelType;
	private WombatLabel labelInfo;
	
	private WombatLabel labelStatCost;
	private WombatLabel labelLimit;
	
	private WombatLabel labelMemory;
	
	private GameObject targetActor;
	private EDActorTrap targetActorInstance;
	
	private SpriteRenderer portrait;
	
	private EDGame Game;
	
	public event EDHireUnitEventHandler onHire;
	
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
		
		labelStatCost = FindChild<WombatLabel>("label-cost");
		labelLimit = FindChild<WombatLabel>("label-limit");
		labelMemory = FindChild<WombatLabel>("label-memory");
		
		portrait = transform.Find("portrait").GetComponent<SpriteRenderer>();
		
		Game = ((EDGame)manager.Game);
		
		onClick += Hook_HireClick;
		if(manageMode)
		{
			labelStatCost.Close();
			labelLimit.Close();
		}
	}
	
	public void Init()
	{
		base.Init();
		
		Game = ((EDGame)manager.Game);
		if(testActor != null)
		{
			SetActor(testActor);
		}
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
		targetActorInstance = (Instantiate(actorPrefab) as GameObject).GetComponent<EDActorTrap>();
		SetInfo(targetActorInstance);
		GameObject.Destroy(targetActorInstance.gameObject);
	}
	
	public void SetInfo(EDActorTrap actor)
	{
		if(actor.isSupportStructure)
		{
			labelMemory.Close();
		}else{
			labelMemory.Show();
			labelMemory.SetText(
				EDResolve.ResolveTrapMemoryDifficulty(actor.modHeroMemorize)
				);
		}
		
		labelName.SetText(actor.name);
		labelType.SetText(actor.isSupportStructure?"Support":"Trap");
		labelInfo.SetText(actor.info);
		
		labelStatCost.SetText(actor.statCost.ToString());
		
		portrait.sprite = actor.portraitSprite;
	}
	
	public void Hook_HireClick(object sender, WombatInputEvent e)
	{
		if(targetActor != null && !manageMode)
			OnHire(new EDHireUnitEvent(targetActor, targetActorInstance.statCost, targetActorInstance.name, true));
	}
	
	public void OnHire(EDHireUnitEvent e)
	{
		if(onHire != null)
			onHire(this, e);
	}
}

public class EDHireUnitEvent : EventArgs
{
	public GameObject actorPrefab;
	public int cost;
	public bool isTrap;
	public string actorName;

	public EDHireUnitEvent(GameObject prefab, int c, string name, bool trap = false)
	{
		actorPrefab = prefab;
		cost = c;
		isTrap = trap;
		actorName = name;
	}
}

public class EDUIHireUnit : WombatElement
{
	public AudioClip audioUpgrade;
	
	private EDUIHireUnitPanel[] unitPanels;
	private EDUIHireTrapPanel trapPanel;
	
	private WombatButton buttonClose;
	
	private EDSpawnSpiral targetSpiral;
	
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
		
		unitPanels = new EDUIHireUnitPanel[4];
		for(int i = 0; i < unitPanels.Length; i++)
		{
			unitPanels[i] = FindChild<EDUIHireUnitPanel>("panel-" + i);
			unitPanels[i].onHire += Hook_PanelHire;
		}
		
		trapPanel = FindChild<EDUIHireTrapPanel>("panel-trap");
		trapPanel.onHire += Hook_PanelHire;
		
		buttonClose = FindChild<WombatButton>("button-cancel");
		
		buttonClose.onClick += Hook_ButtonCloseClick;
		
	}
	
	public override void Prepare()
	{
		targetSpiral = null;
		foreach(EDUIHireUnitPanel p in unitPanels)
			p.Prepare();
		trapPanel.Prepare();
	}
	
	public override void Close ()
	{
		base.Close ();
		if(targetSpiral != null)
		{
			targetSpiral.ToggleSelect(false);
		}
	}
	
	public void Hook_ButtonCloseClick(object sender, WombatInputEvent e)
	{
		Close();
	}
	
	public void Hook_PanelHire(object sender, EDHireUnitEvent e)
	{
		if(targetSpiral != null)
		{
			EDGame g = (EDGame)manager.Game;
			EDFloorBehaviourUnits f = targetSpiral.Floor.GetComponent<EDFloorBehaviourUnits>();
			if(f != null)
			{
				if(e.isTrap)                                                                                         
				{
					int trapsOnFloor = 0;
					foreach(EDActorBase a in f.GetCurrentSpawns())
					{
						if(a != null && a.type == ED_UNIT_TYPES.Trap)
							trapsOnFloor++;
					}
					
					if(trapsOnFloor + 1 > f.limitTraps)
					{
						g.NotifyFailure("Only " + f.limitTraps + " trap(s) are allowed on this floor", string.Empty, true, null);
						return;
					}
				}
				
				if(g.SpendGold(e.cost))
				{
					g.IncreaseScore(EDScoreTable.HIRE_UNIT * e.cost);
					
					if(f.SpawnIsReady(targetSpiral.region))
					{
						g.statCreaturesHired++;
						f.SetCurrentSpawn(targetSpiral.Floor.SetActorSpawn(e.actorPrefab, targetSpiral.region), true, true);
						f.ToggleSpiral(targetSpiral.region, false);
						f.SetPreviousSpawn(e.actorPrefab, targetSpiral.region);
					}else{
						g.ActionText(targetSpiral.Floor.transform, ED_ACTION_TEXT.EffectPositive, "Next: " + e.actorName, new Vector3(targetSpiral.X(), 1.5f, -6f), 0f, null, WOMBAT_ACTION_TEXT_CURVE.Up);
						f.SetPreviousSpawn(e.actorPrefab, targetSpiral.region);
					}
					targetSpiral.ToggleSelect(false);
					Close();
				}
			}
		}
	}
	
	public void SetTarget(EDSpawnSpiral spiral)
	{
		EDFloorBehaviourUnits f = spiral.Floor.GetComponent<EDFloorBehaviourUnits>();
		if(f != null)
		{
			int i = 0;
			foreach(GameObject u in f.unitPool)
			{
				unitPanels[i].SetActor(u, spiral.Floor.level);
				i++;
			}
			
			if(f.trap != null)
			{
				trapPanel.SetActor(f.trap);
			}
			
			targetSpiral = spiral;
		}
	}
}
