/*
 * Turns the manager's shared input events into a clickable element: presses on its bounds play the
 * click sound and apply clickEffect, and a later click restores the effect and raises onClick.
 * Awake sets hasBounds and runs Setup, which finds the optional "state" sprite. Start subscribes
 * to the manager, and Cleanup unsubscribes.
 */
using System;
using System.Linq;
using UnityEngine;

public class WombatButton : WombatElement
{
	public event WombatInputEventHandler onClick;
	SpriteRenderer stateSprite;
	public WombatTAFEffect clickEffect;
	
	public bool debugClick = false;
	void Start ()
	{
		Init ();
		
	}
	
	void Awake()
	{
		this.hasBounds = true;
		Setup ();
	}
	
	void Update()
	{
	}
	
	public new void Init ()
	{
		base.Init ();
		
		manager.onClick += new WombatInputEventHandler(Hook_OnClick);
		manager.onMouseDown += new WombatInputEventHandler(Hook_BeforeClick);
		manager.onTouchDown += new WombatInputEventHandler(Hook_BeforeClick);
		
	}
	
	public new void Setup()
	{
		base.Setup ();
		Transform stTr = this.transform.Find ("state");
		if(stTr != null)
		{
			this.stateSprite = stTr.GetComponent<SpriteRenderer>();
		}
	}
	
	public override void Cleanup()
	{
		manager.onClick -= new WombatInputEventHandler(Hook_OnClick);
		manager.onMouseDown -= new WombatInputEventHandler(Hook_BeforeClick);
		manager.onTouchDown -= new WombatInputEventHandler(Hook_BeforeClick);
	}
	
	/// <summary>
	/// Runs for both mouse and touch presses. It only bids for the event with its z, and the
	/// manager then runs whichever bidder has the lowest z.
	/// </summary>
	public void Hook_BeforeClick(object sender, WombatInputEvent e)
	{
		if(!IsActive())
			return;
		
		if(e.moved) return;
		if(bounds.Contains(e.SanePosition(this.bounds)))
		{
			e.ValidateCallback(new WombatInputEventCallback(this.Callback_BeforeClick), this.transform.position.z);
		}
	}
	
	public void Hook_OnClick(object sender, WombatInputEvent e)
	{
		if(!IsActive())
			return;
		
		if(e.moved) return;
		if(bounds.Contains(e.SanePosition (this.bounds)))
		{
			e.ValidateCallback(new WombatInputEventCallback(this.Callback_OnClick), this.transform.position.z);
		}
	}
	
	public void Callback_OnClick(WombatInputEvent e)
	{
		// Restoring on click undoes what a press applied; this is skipped when clickEffect is
		// inactive.
		if(clickEffect.active)
			clickEffect.RestoreNow (this);
		
		this.OnClick (e);
	}
	
	public void Callback_BeforeClick(WombatInputEvent e)
	{
		if(clickEffect.active)
			clickEffect.Apply (this);
		manager.AudioButtonClick ();
	}
	
	public void OnClick(WombatInputEvent e)
	{
		if(onClick != null) onClick(this, e);
	}
	
	/// <summary>
	/// Does nothing when Setup found no child named "state".
	/// </summary>
	public void SetNewState(Sprite state)
	{
		if(stateSprite != null)
		{
			this.stateSprite.sprite = state;
		}
	}
	
	public void SetLabel(string text)
	{
		Transform t = transform.Find ("label");
		if(t == null) return;
		WombatLabel lbl = t.GetComponent<WombatLabel> ();
		if(lbl != null)
		{
			lbl.SetText (text);
		}
	}
}
