/*
 * Makes a WombatElement on the same object swallow the input kinds enabled in block. On a hit it
 * offers an empty callback at its own z, so when it is nearest, nothing behind it runs. It
 * subscribes in Start, after Awake has set the element's manager, and unsubscribes in OnDestroy.
 */
using UnityEngine;

public class WombatInputBlockerAttachement : MonoBehaviour {
	
	public WombatInputEventConfig block;
	WombatElement myself;
	public bool debug = false;
	public WombatInputBlockerAttachement ()
	{
	}
	void Awake()
	{
	    myself = this.GetComponent<WombatElement>();
	}
	// Use this for initialization
	void Start () {
	  // Without a WombatElement, the blocker subscribes to nothing.
	  if(myself == null)
		return;
	
		if(this.block.click)
		{
			myself.manager.onClick += new WombatInputEventHandler(Hook_OnClick);
		}
		if(this.block.mouseDown)
		{
			myself.manager.onMouseDown += new WombatInputEventHandler(Hook_OnClick);
		}
		if(this.block.touchDown)
		{
			myself.manager.onTouchDown += new WombatInputEventHandler(Hook_OnClick);
		}
	}
	
	void OnDestroy()
	{
		if(myself == null)
		return;
	
		if(this.block.click)
		{
			myself.manager.onClick -= new WombatInputEventHandler(Hook_OnClick);
		}
		if(this.block.mouseDown)
		{
			myself.manager.onMouseDown -= new WombatInputEventHandler(Hook_OnClick);
		}
		if(this.block.touchDown)
		{
			myself.manager.onTouchDown -= new WombatInputEventHandler(Hook_OnClick);
		}

	}
	
	public void Hook_OnClick(object sender, WombatInputEvent e)
	{
		if(!myself.IsActive())
			return;
		
		if(debug)
			Debug.Log("Checking input blocker: "+myself+": "+e.SanePosition(myself.bounds)+" "+myself.bounds+" "+transform.position.z);
		
		if(myself.bounds.Contains(e.SanePosition(this.myself.bounds)))
		{
			// Winning counts as a handled click, so the manager does not raise onEmptyClick
			// either.
			e.ValidateCallback(new WombatInputEventCallback(this.Callback_OnClick), transform.position.z);
		}
	}
	
	public void Callback_OnClick(WombatInputEvent e)
	{
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
