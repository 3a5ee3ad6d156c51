/*
 * A clickable panel that describes one trap or support structure and raises onHire with its
 * prefab, cost and name when clicked. SetActor instantiates the prefab only to read its data,
 * fills the labels and destroys the instance. In manage mode the cost and limit labels are hidden
 * and clicks hire nothing.
 */
using UnityEngine;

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
		// manageMode is read in Awake, so it has to be set before then, for example in the
		// inspector.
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
		// Support structures have no memorize difficulty, so the memory label is hidden for them.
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
		
		// Shows the base cost, unlike the boss dialog, which scales cost by floor level.
		labelStatCost.SetText(actor.statCost.ToString());
		
		portrait.sprite = actor.portraitSprite;
	}
	
	public void Hook_HireClick(object sender, WombatInputEvent e)
	{
		// Nothing is raised before an actor is set or while in manage mode; the event is flagged
		// as a trap.
		if(targetActor != null && !manageMode)
			OnHire(new EDHireUnitEvent(targetActor, targetActorInstance.statCost, targetActorInstance.name, true));
	}
	
	public void OnHire(EDHireUnitEvent e)
	{
		if(onHire != null)
			onHire(this, e);
	}
}
