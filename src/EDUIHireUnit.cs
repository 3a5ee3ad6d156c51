/*
 * A hire dialog for one spawn spiral, with four unit panels and a trap panel that all send their
 * hire events to one handler. SetTarget fills the panels from the floor's unit pool and trap.
 * Hook_PanelHire checks the trap limit and spends the gold. It then spawns the unit now if the
 * spiral's region is ready, or otherwise queues it as the next spawn. Closing deselects the
 * spiral.
 */
using UnityEngine;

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
		
		// Exactly four panels, found by the names panel-0 to panel-3.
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
		// Close runs on cancel and after a paid hire, so the spiral is deselected in both cases.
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
					
					// Counts the traps already on the floor: with limitTraps 1 and one trap
					// present, 1 + 1 > 1 refuses the hire.
					if(trapsOnFloor + 1 > f.limitTraps)
					{
						g.NotifyFailure("Only " + f.limitTraps + " trap(s) are allowed on this floor", string.Empty, true, null);
						return;
					}
				}
				
				if(g.SpendGold(e.cost))
				{
					g.IncreaseScore(EDScoreTable.HIRE_UNIT * e.cost);
					
					// Both branches record the prefab as the region's previous spawn, but only a
					// ready region spawns it now.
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
				// Panel i shows unit pool entry i at the floor's level.
				unitPanels[i].SetActor(u, spiral.Floor.level);
				i++;
			}
			
			if(f.trap != null)
			{
				trapPanel.SetActor(f.trap);
			}
			
			// Only floors with a units behaviour become the target, and Hook_PanelHire does
			// nothing without a target.
			targetSpiral = spiral;
		}
	}
}
