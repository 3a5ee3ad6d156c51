/*
 * A toggle whose status picks spriteOn or spriteOff for the "status" child. When playerPrefsTarget
 * is set, the status is saved as 1 or 0 under that key. Setup, run in Awake, also subscribes to
 * the manager's click event and loads the stored value.
 */
using UnityEngine;

public class WombatCheckBox : WombatElement
{
	WombatLabel label;
	SpriteRenderer icoStatus;
	
	public Sprite spriteOn;
	public Sprite spriteOff;
	
	public event WombatElementEventHandler onChange;
	
	public string playerPrefsTarget;
	public bool defaultValue = false;
	
	private bool status = false;
	// Use this for initialization
	void Start ()
	{
		Init ();
	}
	
	void Awake()
	{
		Setup();
	}
	
	public void OnChange(WombatElementEvent e)
	{
		if(onChange != null) onChange(this, e);
	}

	
	public new void Setup()
	{
		base.Setup ();
		
		this.label = this.FindChild<WombatLabel> ("label");
		this.icoStatus = this.FindChild<WombatElement>("status").GetComponent<SpriteRenderer>();
		manager.onClick += new WombatInputEventHandler(Hook_Click);
		SyncPlayerPrefs ();
	}
	
	public override void Cleanup()
	{
		manager.onClick -= new WombatInputEventHandler(Hook_Click);
	}
	
	public void Hook_Click(object sender, WombatInputEvent e)
	{
		// Hit-tests against the 2D collider's bounds rather than the element bounds.
		if(e.IsWithin(this.collider2D.bounds))
		{
			e.ValidateCallback (new WombatInputEventCallback(this.Callback_Click), transform.position.z);
		}
	}
	
	public void Callback_Click(WombatInputEvent e)
	{
		this.Toggle();
		manager.AudioButtonClick  ();
	}
	
	public void SyncPlayerPrefs()
	{
		if(playerPrefsTarget != string.Empty)
		{
			// A stored 0 gives false and any positive value gives true; with no stored key,
			// defaultValue decides. Going through Toggle also raises onChange and writes the value
			// back.
			Toggle(PlayerPrefs.GetInt (playerPrefsTarget, defaultValue?1:0) > 0);
		}
	}
	
	public bool GetStatus()
	{
		return status;
	}
	
	public void Toggle()
	{
		Toggle (!status);
	}
	
	public void Toggle(bool b)
	{
		status = b;
		icoStatus.sprite = status?spriteOn:spriteOff;
		this.OnChange (new WombatElementEvent(this));
		
		if(playerPrefsTarget != string.Empty)
		{
			PlayerPrefs.SetInt (playerPrefsTarget, status?1:0);
		}
	}
}
