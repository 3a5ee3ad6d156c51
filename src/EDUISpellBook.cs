/*
 * Runs a spell picker of twelve buttons in four rows of three, one row per unlock level 2, 4, 8
 * and 10, where the player keeps one spell per row. Setup finds the children by name, groups each
 * row so that one selection clears its siblings, and hooks the confirm and cancel buttons.
 * LocksInit then locks every button once at its row level. SyncLevel unlocks the rows a player
 * level has reached, Confirm commits each row that has a selection by locking its other two
 * spells, and Respec reopens one row. The per-row confirmed flags stop UnlockSection from
 * reopening committed rows.
 */
using UnityEngine;
using Vexe;

public class EDUISpellBook : WombatElement
{
	/// <summary>
	/// Button count. lockLevels and the four-row arrays are sized for 12 buttons, three per row.
	/// </summary>
	public int spells = 12;
	
	public event WombatElementEventHandler onConfirm;
	
	public EDCostConfig respecCost;

	private WombatLabel  labelCostMana;
	private WombatLabel  labelCostCrystals;
	private WombatButton buttonOk;
	private WombatButton buttonCancel;
	private WombatLabel  labelName;
	private WombatLabel  labelInfo;
	private SpriteRenderer  iconInfo;
	
	private EDUISpellRespecButton[] respecButtons;
	private WombatLabel[] rowLabels;
	/// <summary>
	/// One level per button index, three per row: buttons 0 to 2 need level 2, 3 to 5 level 4, 6 to
	/// 8 level 8, and 9 to 11 level 10.
	/// </summary>
	private int[]                   lockLevels;
	private EDUISpellSelectButton[] buttons;
	private bool[]                  confirmed;
	
	private bool locksInit = false;
	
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

	}
	
	// Setup
	public void Setup()
	{
		base.Setup();

		this.labelName     = this.FindChild<WombatLabel>("label-name");
		this.labelInfo     = this.FindChild<WombatLabel>("label-info");
		this.labelCostMana = this.FindChild<WombatLabel>("label-cost-mana");
		this.labelCostCrystals     = this.FindChild<WombatLabel>("label-cost-crystals");
		this.buttonOk      = this.FindChild<WombatButton>("button-ok");
		this.buttonCancel  = this.FindChild<WombatButton>("button-cancel");
		this.iconInfo       = this.transform.Find("icon-info").GetComponent<SpriteRenderer>();
		
		// bind events
		this.buttonOk.onClick += Hook_ConfirmClick;
		this.buttonCancel.onClick += Hook_CancelClick;
		
		// initialize states
		this.confirmed = new bool[4];
		
		// define lock levels
		this.lockLevels = new int[] {2,2,2,4,4,4,8,8,8,10,10,10};
		
		// init respec buttons
		this.respecButtons = new EDUISpellRespecButton[4];
		this.rowLabels     = new WombatLabel[4];
		
		// camp spell buttons
		this.buttons = new EDUISpellSelectButton[this.spells];
		
		int i;
		// g counts the position within a row. At the third button (indices 2, 5, 8 and 11) that
		// button is grouped with the two before it and g restarts.
		int g = 0;
		for(i = 0; i < this.spells; i++)
		{
			// init spell buttons
			this.buttons[i] = this.FindChild<EDUISpellSelectButton>("spell-" + i);
			this.buttons[i].onClick += Hook_SpellSelect;
			
			// group
			if(g == 2)
			{
				this.buttons[i].Group(this.buttons[i-1], this.buttons[i-2]);
				g = 0;
			}
			else g++;
		}
		
		// Respec buttons start closed and are shown only once their row is confirmed.
		for(i = 0; i < 4; i++)
		{
			this.respecButtons[i] = this.FindChild<EDUISpellRespecButton>("button-respec-" + i.ToString());
			this.rowLabels[i]     = this.FindChild<WombatLabel>("label-row-" + i.ToString());
			
			this.respecButtons[i].SetSpellBook(this, i);
			this.respecButtons[i].Close();
		}
	}
	
	/// <summary>
	/// Runs only once, so a later Prepare or SyncLevel does not relock buttons that are already
	/// unlocked or confirmed. spellLevel keeps the row level even after Lock(0) changes the label.
	/// </summary>
	public void LocksInit()
	{
		if(! this.locksInit)
		{
			for(int i = 0; i < this.spells; i++)
			{
				this.buttons[i].Lock(lockLevels[i]);
				this.buttons[i].spellLevel = lockLevels[i];
			}
			
			this.locksInit = true;
		}
	}
	
	public override void Prepare()
	{
		this.LocksInit();
	}
	
	public void Init()
	{
		base.Init();
		
		// Cost labels stay hidden until a spell is clicked. Each time the book is shown, leftover
		// unlock effects are cleared.
		this.labelCostMana.Close();
		this.labelCostCrystals.Close();
		
		// refresh lock animation when it appears
		this.onShow += delegate(object sender, WombatElementEvent e) {
			foreach(EDUISpellSelectButton b in this.buttons)
			{
				b.ClearUnlockAnimation();
			}
		};
	}
	
	/// <summary>
	/// Shows the clicked spell's details and costs. It runs for locked buttons too, because it is
	/// bound to onClick rather than onSelect.
	/// </summary>
	public void Hook_SpellSelect(object sender, WombatInputEvent e)
	{
		EDUISpellSelectButton s = (EDUISpellSelectButton) sender;
		
		EDPlayerSpellBase spell = s.GetSpell();
		
		this.labelName.SetText(spell.name);
		this.labelInfo.SetText(spell.description);
		
		// cost
		this.labelCostMana.Show();
		this.labelCostMana.SetText(spell.manaCost.ToString());
		this.labelCostCrystals.Show();
		this.labelCostCrystals.SetText(spell.crystalCost.ToString());
		
		// update the icon directly
		this.iconInfo.sprite = spell.iconSprite;
	}
	
	public void Hook_ConfirmClick(object sender, WombatInputEvent e)
	{
		this.Confirm();
	}
	
	public void Hook_CancelClick(object sender, WombatInputEvent e)
	{
		this.Close();
	}
	
	/// <summary>
	/// Walks the four rows, with i as the row and j as its first button. Rows with nothing selected
	/// are skipped and keep their old state. In a row with a selection, the other two buttons are
	/// locked at level 0 (showing emptyLockMsg) and the chosen one is unlocked. For example, with
	/// spell-4 picked, buttons 3 and 5 lock and row 1 shows its respec button. Then onConfirm fires
	/// and the book closes.
	/// </summary>
	public void Confirm()
	{
		int i = 0;
		int j = 0;
		foreach(GameObject g in this.GetSelectedSpells())
		{
			if(g != null)
			{
				this.confirmed[i] = (
					this.buttons[j].selected ||
					this.buttons[j+1].selected ||
					this.buttons[j+2].selected
				);
				
				if(this.confirmed[i])
				{
					this.buttons[j].ToggleLock(! this.buttons[j].selected);
					this.buttons[j+1].ToggleLock(! this.buttons[j+1].selected);
					this.buttons[j+2].ToggleLock(! this.buttons[j+2].selected);
					
					this.respecButtons[i].Show();
					
					this.rowLabels[i].Close();
				}
				else
				{
					this.respecButtons[i].Close();
					
					this.rowLabels[i].Show();
				}
			}
			
			i++;
			j += 3;
		}
		
		this.OnConfirm(new WombatElementEvent(this));
		this.Close();
	}
	
	/// <summary>
	/// Example: level 5 unlocks the level-2 and level-4 rows without animation, and UnlockSection
	/// leaves any confirmed row untouched.
	/// </summary>
	public void SyncLevel(int level)
	{
		this.LocksInit();

		// unlock every section the level has reached
		if(level >= 2)
		{
			this.UnlockSection(2, false);
		}
		
		if(level >= 4)
		{
			this.UnlockSection(4, false);
		}
		
		if(level >= 8)
		{
			this.UnlockSection(8, false);
		}
		
		if(level >= 10)
		{
			this.UnlockSection(10, false);
		}
	}
	
	/// <summary>
	/// Clears the row's confirmed flag first so that UnlockSection can reopen all three buttons.
	/// Only buttons that are still locked play the effect.
	/// </summary>
	public void Respec(int level, bool playUnlockAnimation = false)
	{
		int i = this.LockLevelToSlot(level);
		this.confirmed[i] = false;
		this.UnlockSection(level, playUnlockAnimation);
		this.respecButtons[i].Close();
		this.rowLabels[i].Show();
	}
	
	public void UnlockSection(int level, bool playUnlockAnimation = false)
	{
		int i = this.LockLevelToSlot(level);
		
		// A committed row stays as Confirm left it.
		if(this.confirmed[i]) return;
		
		foreach(EDUISpellSelectButton b in this.buttons)
		{
			if(b.spellLevel == level)
				b.ToggleLock(false, 0, playUnlockAnimation);
		}
	}
	
	public void LockSection(int level)
	{
		foreach(EDUISpellSelectButton b in this.buttons)
		{
			if(b.spellLevel == level)
				b.Lock(level);
		}
	}
	
	/// <summary>
	/// Maps a row index to its level through the row's first button: slot 2 reads lockLevels[6],
	/// which is 8.
	/// </summary>
	public int LockSlotToLevel(int slot)
	{
		return this.lockLevels[slot * 3];
	}
	
	/// <summary>
	/// Inverse of LockSlotToLevel. Any level other than 10, 8 or 4 maps to row 0.
	/// </summary>
	public int LockLevelToSlot(int l)
	{
		if(l == 10) return 3;
		else if(l == 8) return 2;
		else if(l == 4) return 1;
		else if(l == 2) return 0;
		else return 0;
	}
	
	/// <summary>
	/// Restores choices by matching each prefab reference to a button's spell field, then confirms,
	/// which also fires onConfirm and closes the book. Select ignores locked buttons, so a row must
	/// be unlocked, for example by SyncLevel, before its choice can be restored.
	/// </summary>
	public void SetSelectedSpells(GameObject[] spells)
	{
		foreach(GameObject g in spells)
		{
			if(g != null)
			{
				foreach(EDUISpellSelectButton b in this.buttons)
				{
					if(b.spell == g)
					{
						b.Select();
						break;
					}
				}
			}
		}
		
		this.Confirm();
	}
	
	/// <summary>
	/// Returns one entry per row, null where nothing is selected. Integer division maps button 7 to
	/// row 2.
	/// </summary>
	public GameObject[] GetSelectedSpells()
	{
		GameObject[] spells = new GameObject[4];
		
		int i = 0;
		foreach(EDUISpellSelectButton b in this.buttons)
		{
			if(b.selected)
			{
				spells[Mathf.FloorToInt(i / 3)] = b.spell;
			}
			
			i++;
		}
		
		return spells;
	}
	
	public void OnConfirm(WombatElementEvent e)
	{
		if(this.onConfirm != null) this.onConfirm(this, e);
	}
}
