/*
 * Represents one choosable spell in the spell book. Init instantiates the spell prefab as a child
 * so that GetSpell can expose its name, icon and costs, and a click selects the button within its
 * row.
 */
using UnityEngine;
using Vexe;

public class EDUISpellSelectButton : EDUISlotButton
{
	public GameObject spell;
	
	public int spellLevel;
	
	
	private EDPlayerSpellBase Spell;

	void Start()
	{
		Init();
	}

	void Awake()
	{
		Setup();
	}
	
	void Update()
	{
		// Keeps the unlock effect moving while the game is paused.
		this.RenderUnlockUnimationManually();
	}
	
	public void Init()
	{
		base.Init();
		
		this.Spell = (Instantiate(this.spell) as GameObject).GetComponent<EDPlayerSpellBase>();
		this.Spell.transform.parent = this.transform;
		
		this.onClick += Hook_SpellClick;
		
		this.SetInsertSprite(Spell.iconSprite);
		this.SetInsertText(Spell.name);
	}
	
	public void Hook_SpellClick(object Sender, WombatInputEvent e)
	{
		this.Select();
	}
	
	public EDPlayerSpellBase GetSpell()
	{
		return this.Spell;
	}
}
