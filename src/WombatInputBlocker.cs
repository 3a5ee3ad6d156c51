/*
 * Listens to the manager's click, mouse-down and touch-down events, as chosen in block (click only
 * by default), and acts on those that land inside its area: its own bounds, its parent's, or the
 * whole screen. For each such event it hands Callback_OnClick and its own z to the event's
 * ValidateCallback, and onBlock fires only through that callback. Init subscribes and Cleanup
 * unsubscribes according to the same block flags, so those flags must not change between the two
 * calls.
 */
using System;
using System.Linq;
using UnityEngine;



[Serializable]
public class WombatInputEventConfig
{
	public bool mouseDown;
	public bool touchDown;
	public bool click = true;
}

public class WombatInputBlocker : WombatElement
{
	public event WombatInputEventHandler onBlock;
	
	public bool wholeScreen;
	public bool useParentBounds;
	
	public WombatInputEventConfig block;
	
	public bool debug = false;
	// Use this for initialization
	void Start ()
	{
		Init ();
	}
	

	void Awake()
	{
		this.hasBounds = true;
		Setup ();
	}
	
	public void OnBlock(WombatInputEvent e)
	{
		if(onBlock != null) onBlock(this, e);
	}
	public new void Init ()
	{
		base.Init ();
		if(this.block.click)
		{
			manager.onClick += new WombatInputEventHandler(Hook_OnClick);
		}
		if(this.block.mouseDown)
		{
			manager.onMouseDown += new WombatInputEventHandler(Hook_OnClick);
		}
		if(this.block.touchDown)
		{
			manager.onTouchDown += new WombatInputEventHandler(Hook_OnClick);
		}
	}
	
	public override Bounds GetBounds ()
	{
		if(!wholeScreen)
		{
			if(!useParentBounds)
			{
				return base.GetBounds ();
			}
			return this.Parent<WombatElement>().GetBounds ();
		}
		else
		{
			// The whole-screen box spans the manager's screen edges and has zero depth at this
			// object's z.
			bounds = new Bounds();
			bounds.SetMinMax (
			new Vector3(manager.left, manager.bottom, this.transform.position.z), 
			new Vector3(manager.right, manager.top, this.transform.position.z));
			return bounds;
		}
	}
	
	public override void Cleanup()
	{
		if(this.block.click)
		{
			// A new delegate for the same method and target compares equal to the one Init added,
			// so this removes it.
			manager.onClick -= new WombatInputEventHandler(Hook_OnClick);
		}
		if(this.block.mouseDown)
		{
			manager.onMouseDown -= new WombatInputEventHandler(Hook_OnClick);
		}
		if(this.block.touchDown)
		{
			manager.onTouchDown -= new WombatInputEventHandler(Hook_OnClick);
		}
	}
	
	public void Hook_OnClick(object sender, WombatInputEvent e)
	{
		if(!IsActive())
			return;
		
		// The result is discarded; the next line reads the bounds field, which the whole-screen
		// branch writes.
		GetBounds ();
		if(bounds.Contains(e.SanePosition(this.bounds)))
		{
			if(debug)
			{
				Debug.Log ("z shim: "+transform.position.z);
			}
			e.ValidateCallback(new WombatInputEventCallback(this.Callback_OnClick), transform.position.z);
		}
	}
	
	public void Callback_OnClick(WombatInputEvent e)
	{
		this.OnBlock (e);
	}
}
