/*
 * Sets up screen geometry and turns Unity touch and mouse input into events. Awake rescales the
 * camera to the base aspect and records the visible world edges. Update polls input each frame and
 * raises the down, move, up and click events; after each one, the event's winning callback, if
 * any, runs. A click that no callback claimed is also reported through onEmptyClick. The class
 * also plays shared interface sounds and camera shake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
   
    
public class WombatManager : MonoBehaviour
{
	public float left;
	public float top;
	public float originalTop;
	public float bottom;
	public float right;
	public float width;
	public float height;
	public Vector2 center;
	
	public float baseWidth = 1080f;
	public float baseHeight = 1920f;
	public object Game;
	
	public event WombatInputEventHandler onClick;
	public event WombatInputEventHandler onTouchDown;
	public event WombatInputEventHandler onTouchUp;
	public event WombatInputEventHandler onTouchMove;
	public event WombatInputEventHandler onMouseUp;
	public event WombatInputEventHandler onMouseDown;
	public event WombatInputEventHandler onMouseMove;
	public event WombatInputEventHandler onEmptyClick;
	
	private Dictionary<int, WombatInputEvent> inputEvents;
	
	public Vector3 oldMousePosition;
	
	public float baseAspect;
	public float aspect;
	public float aspectScale;
	
	public AudioClip audioCommonButtonClick;
	public AudioClip audioMotion;
	public AudioClip audioOpen;
	
	public Vector2 pointScale;
	
	public EffectShake shake;
	
	void Awake()
	{
		this.shake = this.GetComponent<EffectShake>();
		this.baseAspect = this.baseWidth/this.baseHeight;
		
		
		
		this.aspect = ((float)Screen.width)/((float)Screen.height);
		// Multiplying the orthographic size keeps the base width visible: the base aspect
		// 1080/1920 is 0.5625, so a 1080x2340 screen (0.4615) gives a scale near 1.22 and a taller
		// view.
		this.aspectScale = this.baseAspect / this.aspect;
		
		Camera.main.orthographicSize = Camera.main.orthographicSize * this.aspectScale;
		
		
		Vector3 minScreen = Camera.main.ScreenToWorldPoint(new Vector3(0,0,10));
		Vector3 maxScreen = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,10));
		left = minScreen.x;
		right = maxScreen.x;
		bottom = minScreen.y;
		top = maxScreen.y;
		originalTop = top;
		width = right - left;
		height = top - bottom;
		center = new Vector2(
			left + width/2,
			top - height/2);
		
		// World units per screen pixel on each axis.
		pointScale = new Vector2(this.width/Screen.width, this.height/Screen.height);
		
		inputEvents = new Dictionary<int, WombatInputEvent>();
	}    
    
    void Update()
    {
    	this.HandleInputEvents();
    }
    
    /// <summary>
    /// Recomputes only the four edges; width, height and center keep their Awake values.
    /// </summary>
    public void UpdateBounds()
    {
    	Vector3 minScreen = Camera.main.ScreenToWorldPoint(new Vector3(0,0,10));
		Vector3 maxScreen = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,10));
		left = minScreen.x;
		right = maxScreen.x;
		bottom = minScreen.y;
		top = maxScreen.y;
    }
	public void OnClick(WombatInputEvent e)
	{
		if(onClick != null) onClick(this, e);
		if(!e.RunCallback ())
		{
			this.OnEmptyClick (e);
		}
	}
	
	public void OnEmptyClick(WombatInputEvent e)
	{
		if(onEmptyClick != null) onEmptyClick(this, e);
	}
	
	public void OnMouseDown(WombatInputEvent e)
	{
		if(onMouseDown != null) onMouseDown(this, e);
		e.RunCallback ();
	}
	public void OnMouseUp(WombatInputEvent e)
	{
		if(onMouseUp != null) onMouseUp(this, e);
		e.RunCallback ();
	}
	public void OnMouseMove(WombatInputEvent e)
	{
		if(onMouseMove != null) onMouseMove(this, e);
		e.RunCallback ();
	}
	public void OnTouchDown(WombatInputEvent e)
	{
		if(onTouchDown != null) onTouchDown(this, e);
		e.RunCallback ();
	}
	public void OnTouchUp(WombatInputEvent e)
	{
		if(onTouchUp != null) onTouchUp(this, e);
		e.RunCallback ();
	}
	public void OnTouchMove(WombatInputEvent e)
	{
		if(onTouchMove != null) onTouchMove(this, e);
		e.RunCallback ();
	}
	
	public void HandleInputEvents()
	{
		int touchCount = 0;
		WombatInputEvent e;
		foreach (Touch t in Input.touches)
		{
			// Touches are keyed as 100 plus fingerId and mouse buttons as 1 plus the button index,
			// so both share one dictionary without clashing.
			this.inputEvents.TryGetValue (100+t.fingerId, out e);
			// A finger without a stored event gets one at its current position, which then serves
			// as the start for the move threshold.
			if(e == null)
			{
				
				e = new WombatInputEvent(t.position);
				e.isTouch = true;
				e.button = t.fingerId;
				e.deltaTime = t.deltaTime;
				this.inputEvents.Add (100+t.fingerId, e);
			}
			if (t.phase == TouchPhase.Began)
			{
				
				this.OnTouchDown(e);
			}
			else if(t.phase == TouchPhase.Moved)
			{
				e.CheckPosition(t.position);
				e.deltaPosition = t.deltaPosition;
				e.deltaTime = t.deltaTime;
				this.OnTouchMove(e);
			}
			else if(t.phase == TouchPhase.Ended)
			{
				e.deltaTime = t.deltaTime;
				this.OnTouchUp(e);
				this.inputEvents.Remove(100+t.fingerId);
				// The event is removed before the click is raised; a touch that moved past the
				// threshold gives no click.
				if(!e.moved)
				{
					this.OnClick(e);
				}
			}
			else if(t.phase == TouchPhase.Canceled)
			{
				this.inputEvents.Remove(100+t.fingerId);
			}
			touchCount++;
		}
		// Frames with any touch skip mouse handling entirely.
		if(touchCount > 0)
			return;
		
		
		for(int i=0; i<3; i++)
		{
			if(Input.GetMouseButtonDown (i))
			{
				// A new press replaces any stale event left for the same button.
				this.inputEvents.Remove (1+i);
				e = new WombatInputEvent(Input.mousePosition);
				e.button = i;
				this.OnMouseDown(e);
				this.inputEvents.Add (1+i, e);
			}
			else if(Input.GetMouseButtonUp (i))
			{
				WombatInputEvent f;
				this.inputEvents.TryGetValue (1+i, out f);
			if(f != null)
				{
					e = f;
					e.CheckPosition (Input.mousePosition);
					// The click is raised before onMouseUp, and only for an event that started
					// with a press; a release with none stored gets a fresh event and onMouseUp
					// alone.
					if(!e.moved)
					{
						this.OnClick(e);
					}
					this.inputEvents.Remove (1+i);
				}
				else e = new WombatInputEvent(Input.mousePosition);
				
				this.OnMouseUp(e);
			}
			
			
		}
		Vector3 mousePos = Input.mousePosition;
		// Move events are built only when someone listens and the pointer moved; with no previous
		// position, the delta is zero.
		if(!mousePos.Equals(this.oldMousePosition) && this.onMouseMove != null)
		{
			e = new WombatInputEvent(mousePos);
			if(this.oldMousePosition == Vector3.zero)
			{
				this.oldMousePosition = Vector3.zero;
				e.deltaPosition = Vector3.zero;
			}
			else
			{
				e.deltaPosition = new Vector3(mousePos.x - this.oldMousePosition.x, mousePos.y - this.oldMousePosition.y, 0f);
			}
			this.OnMouseMove(e);
		}
		this.oldMousePosition = mousePos;
	}
	
	
	public void AudioButtonClick()
	{
		// Each sound plays only when its clip is assigned, through the AudioSource on this object.
		if(this.audioCommonButtonClick != null)
			this.audio.PlayOneShot (this.audioCommonButtonClick);
	}
	
	public void AudioOpen()
	{
		if(this.audioOpen != null)
			this.audio.PlayOneShot (this.audioOpen);
	}
	
	public void AudioMotion()
	{
		if(this.audioMotion != null)
			this.audio.PlayOneShot (this.audioMotion);
	}
	
	public void ShakeCamera(float dur, float ease_out = 0.99f, bool restoreOriginalPosition = true)
	{
		// Does nothing when no EffectShake was found in Awake.
		if(this.shake != null)
		{
			this.shake.restoreOrigPosition = false;
			this.shake.ShakeFor (dur, ease_out);
		}
	}
	
}
