/*
 * Implements a slot button that can be locked behind a level, show an inserted icon and label,
 * show a busy overlay, and play a particle unlock effect. Setup runs from Awake and caches the
 * child overlays, and Init runs from Start. Select and Deselect swap the background sprite and
 * raise onSelect and onDeselect. Group links buttons into a set in which selecting one deselects
 * the others. Unlock plays the effect normally while time runs; when time is frozen it primes the
 * effect and relies on RenderUnlockUnimationManually being called every frame to advance it in
 * real time.
 */
using System.Collections.Generic;
using UnityEngine;
using Vexe;

public class EDUISlotButton : WombatButton
{
	public event EDUISlotButtonSelectEventHandler onSelect;
	public event EDUISlotButtonSelectEventHandler onDeselect;
	
	public Sprite normalBg;
	public Sprite selectedBg;
	public GameObject animUnlockPrefab;
	
	private WombatLabel LockLabel;
	private GameObject LockOverlay;
	private GameObject InsertOverlay;
	private GameObject BusyOverlay;
	private WombatLabel InsertLabel;
	private ParticleSystem AnimUnlock;
	
	/// <summary>
	/// Buttons deselected when this one is selected. Group fills this list, and it must be non-null
	/// before Select or DeselectGroup run.
	/// </summary>
	public List<EDUISlotButton> SelectGroup;
	public bool selected = false;
	public bool locked = false;
	public bool busy = false;
	public bool allowSelectionWhenLocked = false;
	public string emptyLockMsg = "Never";
	public int lockLevel = 0;
	public bool useNativeUnlockAnimation = false;
	public bool discardUnlockAnimation = false;
	public bool playUnlockAudio = false;
	
	private SpriteRenderer spriteRenderer;
	/// <summary>
	/// Real-time window of a paused unlock effect. Unlock sets the start and end, and a zero start
	/// means no manual playback is pending.
	/// </summary>
	private float animUnlockStartT = 0f;
	private float animUnlockEndT = 0f;
	private float animUnlockDelta = 0f;
	private float animUnlockLastT = 0f;
	
	void Awake()
	{
		Setup();
	}
    
	void Start()
	{
		Init();
	}
	
	public void OnSelect(EDUISlotButtonEvent e)
	{
		if(this.onSelect != null) this.onSelect(this, e);
	}
	
	public void OnDeselect(EDUISlotButtonEvent e)
	{
		if(this.onDeselect != null) this.onDeselect(this, e);
	}
	
	/// <summary>
	/// Advances the unlock particles by real elapsed time while the game is paused, because paused
	/// time no longer moves them. The first paused frame only records the clock, giving a delta of
	/// zero. Once the two-second window has passed, the timestamps reset to zero and later calls do
	/// nothing.
	/// </summary>
	public void RenderUnlockUnimationManually()
	{
		// unlock animation is not completed yet
		if(animUnlockStartT > 0f && animUnlockEndT > Time.realtimeSinceStartup)
		{
			if(Time.timeScale == 0f)
			{
				// initialize prev value
				if(animUnlockLastT == 0f) animUnlockLastT = Time.realtimeSinceStartup;
				
				// update delta
				animUnlockDelta = Time.realtimeSinceStartup - animUnlockLastT;
				
				// force simulate
				AnimUnlock.Simulate(animUnlockDelta, true, false);
				
				// update previous
				animUnlockLastT = Time.realtimeSinceStartup;
			}
		}
		else if(animUnlockStartT > 0f)
		{
			// reset vars
			animUnlockStartT = 0f;
			animUnlockEndT   = 0f;
			animUnlockLastT  = 0f;
		}
	}
	
	public void Setup()
	{
		base.Setup();
		
		// The lock and insert children are required, and a null result from Find here throws; the
		// busy and anim-unlock children are optional and checked.
		this.LockOverlay = this.transform.Find("lock").gameObject;
		this.LockLabel   = this.LockOverlay.transform.Find("label").GetComponent<WombatLabel>();

		this.InsertOverlay = this.transform.Find("insert").gameObject;

		Transform busyPart = this.transform.Find("busy");
		if(busyPart != null)
		{
			this.BusyOverlay = busyPart.gameObject;
			this.BusyOverlay.SetActive(false);
		}

		Transform unlockPart = this.transform.Find("anim-unlock");
		if(unlockPart != null)
		{
			this.AnimUnlock = unlockPart.gameObject.GetComponent<ParticleSystem>();
		}
		
		if(this.InsertOverlay != null) 
		{
			Transform labelTransform = this.InsertOverlay.transform.Find("label");
			
			if(labelTransform != null)
			{
				this.InsertLabel = labelTransform.GetComponent<WombatLabel>();
			}
		}
		
		// Private things
		this.spriteRenderer = this.GetComponent<SpriteRenderer>();
	}
	
	public void Init()
	{
		base.Init();
	}
	
	/// <summary>
	/// The insert overlay is hidden while busy only when a busy overlay exists. The busy flag is
	/// set either way, and EDUISpellCastButton ignores clicks while it is set.
	/// </summary>
	public void ToggleBusy(bool b)
	{
		if(this.BusyOverlay != null)
		{
			this.ToggleInsertOverlay(! b);
			this.BusyOverlay.SetActive(b);
		}
		
		this.busy = b;
	}
	
	public void ClearUnlockAnimation()
	{
		if(this.AnimUnlock != null)
		{
			AnimUnlock.Stop();
			AnimUnlock.Clear();
		}
	}
	
	/// <summary>
	/// Hides the lock overlay even when the button is already unlocked. The effect and audio only
	/// happen on a real locked-to-unlocked change with playAnimation set, which is why locked is
	/// cleared last.
	/// </summary>
	public void Unlock(bool playAnimation = false)
	{
		LockOverlay.gameObject.SetActive(false);
		
		if(this.locked && playAnimation)
		{
			if(this.AnimUnlock == null && this.animUnlockPrefab != null)
			{
				AnimUnlock = (Instantiate(this.animUnlockPrefab) as GameObject).GetComponent<ParticleSystem>();
				AnimUnlock.transform.parent = this.transform;
				AnimUnlock.transform.localPosition = new Vector3(0, 0, -1);
			}
			
			if(this.locked && this.AnimUnlock != null && ! this.AnimUnlock.isPlaying)
			{
				// time not paused
				if(Time.timeScale > 0f || this.useNativeUnlockAnimation)
				{
					AnimUnlock.Stop();
					AnimUnlock.Play();
					
					// The effect object is destroyed after two seconds. The destroyed reference
					// then compares equal to null in Unity, so the next animated unlock
					// instantiates a fresh one from the prefab.
					if(discardUnlockAnimation)
						Destroy(AnimUnlock.gameObject, 2f);
				}
				else
				{
					// With time frozen, Simulate restarts the effect with a tiny step and opens a
					// two-second window that RenderUnlockUnimationManually then advances.
					AnimUnlock.Simulate(0.001f, true, true);
					
					animUnlockStartT = Time.realtimeSinceStartup;
					animUnlockEndT   = Time.realtimeSinceStartup + 2f;
				}
			}
		}
		
		if(playUnlockAudio && this.locked && playAnimation)
		{
			EDGame game = (EDGame) manager.Game;
			game.AudioUnlock();
		}
		
		this.locked = false;
	}
	
	public void Lock(int level)
	{
		LockOverlay.gameObject.SetActive(true);
		// Example: level 4 shows "Level 4", and level 0 shows emptyLockMsg.
		LockLabel.SetText((level == 0 ? emptyLockMsg : "Level " + level));
		this.locked = true;
		this.lockLevel = level;
	}
	
	public void ToggleLock(bool b, int level = 0, bool playUnlockAnimation = false)
	{
		if(b)
		{
			this.Lock(level);
		}
		else
		{
			this.Unlock(playUnlockAnimation);
		}
	}
	
	public void ToggleInsertOverlay(bool b)
	{
		if(this.InsertOverlay != null)
		{
			this.InsertOverlay.SetActive(b);
		}
	}
	
	public void SetInsertSprite(Sprite sprite)
	{
		this.InsertOverlay.GetComponent<SpriteRenderer>().sprite = sprite;
	}
	
	public void SetInsertText(string text)
	{
		if(this.InsertLabel != null)
		{
			this.InsertLabel.SetText(text);
		}
	}
	
	public void ToggleInsert(bool b)
	{
		this.InsertOverlay.SetActive(b);
	}
	
	/// <summary>
	/// Returns early when not selected, so onDeselect fires only on a real change.
	/// </summary>
	public void Deselect()
	{
		if(! this.selected)
		{
			return;
		}
		
		this.selected = false;
		this.OnDeselect(new EDUISlotButtonEvent(this));
		this.spriteRenderer.sprite = normalBg;
	}
	
	public void DeselectGroup()
	{
		this.Deselect();
		
		foreach(EDUISlotButton b in this.SelectGroup)
		{
			b.Deselect();
		}
	}
	
	/// <summary>
	/// Locked buttons refuse selection unless allowSelectionWhenLocked is set. If no normalBg was
	/// assigned, the background captured on the first selection becomes normalBg. onSelect fires
	/// even if the button was already selected.
	/// </summary>
	public void Select()
	{
		if(this.locked && ! this.allowSelectionWhenLocked)
		{
			return;
		}
		
		foreach(EDUISlotButton b in this.SelectGroup)
		{
			b.Deselect();
		}
		
		this.selected = true;
		
		if(this.normalBg == null) this.normalBg = this.spriteRenderer.sprite;
		
		this.spriteRenderer.sprite = this.selectedBg;
		
		this.OnSelect(new EDUISlotButtonEvent(this));
	}
	
	/// <summary>
	/// Links buttons both ways and creates the lists on demand. For example, calling Group(b, c) on
	/// a gives a {b, c}, b {a, c} and c {a, b}.
	/// </summary>
	public void Group(params EDUISlotButton[] others)
	{
		if(this.SelectGroup == null) this.SelectGroup = new List<EDUISlotButton>();
		
		foreach(EDUISlotButton b in others)
		{
			if(b == this) continue;
			
			if(b.SelectGroup == null) b.SelectGroup = new List<EDUISlotButton>();
			
			b.SelectGroup.Add(this);
			this.SelectGroup.Add(b);
			
			foreach(EDUISlotButton oB in others)
			{
				if(oB != b) b.SelectGroup.Add(oB);
			}
		}
	}
}
