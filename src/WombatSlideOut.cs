/*
 * An element that slides in from beyond the nearer top or bottom screen edge to where the scene
 * (or its anchor) puts it, and back out on Close. Closed, it stays active off screen, so that
 * components beside it keep running. Motion runs on real time, so it also plays while paused.
 */
using UnityEngine;

public class WombatSlideOut : WombatElement
{
	public float motionTime = 0.5f;
	
	public event WombatElementEventHandler beforeShow;
	
	private Vector3 shownPosition;
	private Vector3 motionFrom;
	private Vector3 motionTo;
	private float motionStart;
	private float openedAt;
	private bool shown;
	private bool moving;
	
	void Awake()
	{
		this.Setup ();
	}
	
	void Start ()
	{
		this.Init ();
	}
	
	void Update()
	{
		this.ProcessMotion ();
	}
	
	public new void Setup()
	{
		base.Setup ();
		shownPosition = transform.localPosition;
	}
	
	public new void Init()
	{
		UpdateBounds (false);
		TakeAnchor ();
		if(!shown && !moving) MoveTo (HiddenPosition ());
	}
	
	public override void Show()
	{
		gameObject.SetActive (true);
		Prepare ();
		TakeAnchor ();
		openedAt = Time.realtimeSinceStartup;
		if(shown)
		{
			if(!moving) MoveTo (shownPosition);
			return;
		}
		Slide (moving ? transform.localPosition : HiddenPosition (), shownPosition);
		shown = true;
		if(beforeShow != null) beforeShow(this, new WombatElementEvent(this));
	}
	
	public void ShowNow()
	{
		Show ();
		motionStart = Time.realtimeSinceStartup - motionTime;
		ProcessMotion ();
	}
	
	public override void Close()
	{
		if(!shown) return;
		shown = false;
		Slide (transform.localPosition, HiddenPosition ());
	}
	
	public float TimeOpen()
	{
		return shown ? Time.realtimeSinceStartup - openedAt : 0f;
	}
	
	public void ProcessMotion()
	{
		if(!moving) return;
		
		float t = Mathf.Min ((Time.realtimeSinceStartup - motionStart) / motionTime, 1f);
		MoveTo (motionFrom + (motionTo - motionFrom) * t);
		if(t < 1f) return;
		
		moving = false;
		if(shown) OnShow (new WombatElementEvent(this));
		else OnClose (new WombatElementEvent(this));
	}
	
	private void Slide(Vector3 from, Vector3 to)
	{
		motionFrom = from;
		motionTo = to;
		motionStart = Time.realtimeSinceStartup;
		moving = true;
		MoveTo (from);
	}
	
	private void MoveTo(Vector3 p)
	{
		transform.localPosition = p;
		UpdateBounds (false);
	}
	
	// Anchor() moves the element; keep where it is and only take the anchored place as the target.
	private void TakeAnchor()
	{
		Vector3 at = transform.localPosition;
		Anchor ();
		if(anchorToManager) shownPosition = transform.localPosition;
		transform.localPosition = at;
	}
	
	// The shown place moved one screen height up or down, beyond the nearer edge.
	private Vector3 HiddenPosition()
	{
		Vector3 at = transform.localPosition;
		transform.localPosition = shownPosition;
		Vector3 p = transform.position;
		p.y += p.y > (manager.top + manager.bottom) / 2f ? manager.height : -manager.height;
		transform.position = p;
		Vector3 hidden = transform.localPosition;
		transform.localPosition = at;
		return hidden;
	}
}
