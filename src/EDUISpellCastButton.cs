/*
 * Holds one equipped spell in a slot. SetSpell instantiates the spell prefab as a child and shows
 * its icon. A click loads or unloads that spell in the game, or opens the spell book when the slot
 * is empty. The active effect child is shown while this spell is loaded, and the spell's
 * activation delay drives the busy overlay.
 */
using UnityEngine;
using Vexe;

public class EDUISpellCastButton : EDUISlotButton
{
	public GameObject spell;

	private EDPlayerSpellBase Spell;
	private WombatElement effectActive;
	
	void Start()
	{
		Init();
	}
	
	void Awake()
	{
		Setup();
	}
	
	public void Setup()
	{
		base.Setup();
		
		this.effectActive = this.FindChild<WombatElement>("effect-active");
	}
	
	public void Init()
	{
		base.Init();
		
		this.onClick += Hook_SpellClick;
		this.onDeselect += Hook_OnDeselect;
	}
	
	/// <summary>
	/// Acts only when the prefab changes. A null prefab destroys the old instance and leaves the
	/// icon as it was.
	/// </summary>
	public void SetSpell(GameObject s)
	{
		// swap spell
		if(s != this.spell)
		{
			this.spell = s;
			
			// free old spell
			if(this.Spell != null) Destroy(this.Spell.gameObject);
			
			if(this.spell != null)
			{
				// init new spell
				this.Spell = (Instantiate(s) as GameObject).GetComponent<EDPlayerSpellBase>();
				this.Spell.transform.parent = this.transform;
				
				this.Spell.onActivate += delegate(object sender, EDPlayerSpellEvent e) {
					// A positive delay marks the slot busy, and an activation with no delay clears
					// it.
					this.ToggleBusy(e.delay > 0f);
				};
				
				this.SetInsertSprite(this.Spell.iconSprite);
			}
		}
	}

	public EDPlayerSpellBase GetSpell()
	{
		return this.Spell;
	}
	
	public void Hook_OnDeselect(object Sender, EDUISlotButtonEvent e)
	{
		EDGame game = (EDGame) manager.Game;
		
		if(game.SpellLoaded(this.Spell))
		{
			game.UnloadSpell();
		}
		
		this.effectActive.Close();
	}
	
	public void Hook_SpellClick(object Sender, WombatInputEvent e)
	{
		if(this.locked || this.busy) return;

		EDGame game = (EDGame) manager.Game;
		
		if(this.Spell == null)
		{
			game.GameUI.ShowSpellBookUI();
			this.DeselectGroup();
			
			game.DeactivateHint(EDHintManager.ID_SPELL_BUTTON_UNLOCK);
			
			this.effectActive.Close();
		}
		else
		{
			if(game.SpellLoaded(this.Spell))
			{
				game.UnloadSpell();
				game.DeactivateHint(EDHintManager.ID_SPELL_BUTTON_UNLOAD);
				this.effectActive.Close();
			}
			else 
			{
				if(! game.LoadSpell(this.Spell))
				{
					game.GameUI.NotifyFailure("Need " + this.Spell.manaCost + " mana and "+ this.Spell.crystalCost +" chaos orbs to cast " + Spell.name, string.Empty, true, null);
				}
				else
				{
					this.effectActive.Show();
				}

				// The cast hint is cleared whether or not loading succeeded.
				game.DeactivateHint(EDHintManager.ID_SPELL_BUTTON_CAST);
			}
		}
	}
}
