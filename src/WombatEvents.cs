/*
 * Event data for UI elements and for pointer input. An input event records where a press started,
 * tracks later positions and collects at most one callback. Handlers offer callbacks with a z
 * value and the lowest z is kept, with ties keeping the first. RunCallback runs and clears it, so
 * the same event can be reused across phases.
 */
using System;
using System.Linq;
using UnityEngine;

public class WombatElementEvent : EventArgs
{
	public WombatElement element;
	
	public WombatElementEvent(WombatElement e)
	{
		this.element = e;
	}
}

public class WombatInputEvent : EventArgs
{
	private const float NoCallbackZ = 9999f;
	private const float MoveThreshold = 35f;
	
	public Vector3 position;
	public Vector2 deltaPosition;
	public Vector2 customDelta;
	public float deltaTime;
	public Vector3 screenPosition;
	public Vector3 originalPosition;
	public bool moved;
	public int button;
	public bool isTouch;
	
	private WombatInputEventCallback callback;
	private float callbackZ = NoCallbackZ;
	
	public WombatInputEvent(Vector3 pos)
	{
		this.position = Camera.main.ScreenToWorldPoint(pos);
		this.position.z = 0f;
		this.screenPosition = pos;
		this.originalPosition = pos;
	}
	
	public bool CheckPosition(Vector3 pos)
	{
		this.customDelta = new Vector2(pos.x - this.screenPosition.x, pos.y - this.screenPosition.y);
		this.screenPosition = pos;
		
		Vector3 worldPos = Camera.main.ScreenToWorldPoint(pos);
		worldPos.z = 0f;
		
		if(!this.moved)
		{
			float dx = Mathf.Abs(this.screenPosition.x - this.originalPosition.x);
			float dy = Mathf.Abs(this.screenPosition.y - this.originalPosition.y);
			// moved latches once either axis drifts over 35 pixels from the start: from (100,100)
			// to (120,140), dy is 40, so it becomes true. Until then, the world position stays at
			// the press point.
			this.moved = dx > MoveThreshold || dy > MoveThreshold;
		}
		
		if(this.moved)
			this.position = worldPos;
		
		return this.moved;
	}
	
	public Vector3 SanePosition(Bounds b)
	{
		return new Vector3(this.position.x, this.position.y, b.center.z);
	}
	
	public bool IsWithin(Bounds b)
	{
		return b.Contains(this.SanePosition(b));
	}
	
	public void ValidateCallback(WombatInputEventCallback cb, float z)
	{
		if(z < this.callbackZ)
		{
			this.callback = cb;
			this.callbackZ = z;
		}
	}
	
	public bool RunCallback()
	{
		if(this.callback == null)
			return false;
		
		this.callback(this);
		this.callback = null;
		this.callbackZ = NoCallbackZ;
		return true;
	}
}
