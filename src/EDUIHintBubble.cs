/*
 * A hint bubble that shows text above a target object or at a fixed point, and clears its hint
 * when tapped. While following an object, Update keeps the bubble inside the manager's left and
 * right bounds and moves its pointer to the object's x. Setup subscribes to the manager's clicks
 * and OnDestroy unsubscribes.
 */
using UnityEngine;

public class EDUIHintBubble : WombatElement
{
	public string hintId;
	private WombatLabel labelText;
	public EDHintManager hintManager;
	private GameObject proxy;
	private GameObject point;
	
	// Use this for initialization
	void Start ()
	{
		Init();
	}
	
	void Awake ()
	{
		Setup();
	}
	
	void OnDestroy()
	{
		Cleanup();
	}
	void Update()
	{
		if(proxy != null)
		{
			float newX = proxy.transform.position.x;
			
			Vector3 pos = transform.localPosition;
			if(newX < manager.left || newX > manager.right)
			{
				// When the target is off screen, the bubble moves one bubble width to the left of
				// its parent.
				transform.localPosition = new Vector3(-collider2D.bounds.size.x, pos.y, pos.z);
				return;
			}
			
			float xCalcLeft = newX - collider2D.bounds.size.x/2f;
			float xCalcRight = newX + collider2D.bounds.size.x/2f;
			
			
			
			if(xCalcLeft < manager.left)
			{
				// Shifts right by the overflow: a bubble 4 wide at x 1 with left 0 has its left
				// edge at -1, so the offset is 1.
				transform.localPosition = new Vector3(manager.left - xCalcLeft, pos.y, pos.z);
			}else if (xCalcRight > manager.right)
			{
				transform.localPosition = new Vector3(manager.right - xCalcRight, pos.y, pos.z);
			}else{
				transform.localPosition = new Vector3(0, pos.y, pos.z);
			}
			
			point.transform.position = new Vector3(newX, point.transform.position.y, point.transform.position.z);
		}
	}
	
	public void Setup()
	{
		base.Setup();
		labelText = FindChild<WombatLabel>("label-text");
		point = transform.Find("background").Find("point").gameObject;
		
		manager.onClick += Hook_Click;
	}
	public void Cleanup()
	{
		manager.onClick -= Hook_Click;
	}
	public void Hook_Click(object sender, WombatInputEvent e)
	{
		if(!IsActive() || e.moved)
			return;
		
		if(collider2D.bounds.Contains(e.SanePosition(collider2D.bounds)))
			e.ValidateCallback(Callback_Click, transform.position.z);
	}
	public void Callback_Click(WombatInputEvent e)
	{
		// Deactivates at most once, because the id is cleared after use.
		if(hintId != string.Empty && hintId != null)
		{
			hintManager.Deactivate(hintId, true);
			hintId = string.Empty;
		}
	}
	
	public void Set(string text)
	{
		labelText.SetText(text);
	}
	
	public void ShowAt(GameObject obj)
	{
		Show();
		
		transform.parent = obj.transform;
		transform.localPosition = new Vector3(0, collider2D.bounds.size.y, -0.1f);   
		proxy = obj;
	}
	
	public void ShowAt(GameObject obj, Vector3 offset)
	{
		ShowAt(obj);
		transform.localPosition += offset;
	}
	
	public void ShowAt(Vector3 pos)
	{
		Show();
		
		// Fixed positions sit at depth -19, and clearing the proxy stops Update from tracking.
		Move(pos.x, pos.y + collider2D.bounds.size.y, -19f);
		
		proxy = null;
	}
}
