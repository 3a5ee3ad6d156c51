/*
 * Base for the UI elements: Awake finds the WombatManager on the main camera, and Start computes
 * screen-space bounds and, if anchorToManager is set, places the element relative to the manager's
 * screen edges. OnDestroy runs Cleanup, which subclasses override to detach handlers. Show
 * activates the object, then runs Prepare, Anchor and onShow in that order; Close deactivates it
 * and raises onClose.
 */
using UnityEngine;

public class WombatElement : WombatBase
{
	
	public WombatManager manager;
	public Vector2 anchor;
	public bool anchorToManager;
	
	public event WombatElementEventHandler onClose;
	public event WombatElementEventHandler onShow;
	
	public bool dbgShowBounds = false;
	
	public Bounds bounds;
	
	public Vector3 offset;
	
	public int wombatId;
	
	public bool hasBounds = true;
	
	public bool overrideBounds = false;
	public Rect overrideBoundsRect;
	
	void Awake()
	{
		this.Setup ();
		
	}
	
	void Start ()
	{
		this.Init ();
	}
	
	void OnDestroy()
	{
		this.Cleanup ();
	}
	
	public void OnShow(WombatElementEvent e)
	{
		if(onShow != null) onShow(this, e);
	}
	
	public void OnClose(WombatElementEvent e)
	{
		if(onClose != null) onClose(this, e);
	}
	
	public virtual void Close()
	{
		gameObject.SetActive (false);
		OnClose (new WombatElementEvent(this));
	}
	
	public virtual void Show()
	{
		gameObject.SetActive ( true );
		Prepare ();
		Anchor ();
		OnShow (new WombatElementEvent(this));
	}
	
	public bool IsActive()
	{
		if(gameObject == null) return false;
		return gameObject.activeSelf && gameObject.activeInHierarchy;
	}
	
	public virtual void Prepare()
	{
		
	}
	
	public void Work()
	{
		if(transform.hasChanged)
		{
			UpdateBounds (false);
		}
	}
	
	public void Init()
	{
		UpdateBounds (false);
		Anchor ();
	}
	
	public void Setup()
	{
		manager = Camera.main.GetComponent<WombatManager> ();
		bounds = new Bounds ();
	}
	
	public virtual void Cleanup()
	{
	}
	
	public virtual Bounds GetBounds()
	{
		// The box starts at the origin and every renderer size is encapsulated as a point, so its
		// size is the largest width and height found: sizes (2,1) and (1,3) give (2,3).
		// UpdateBounds then moves the box onto the element.
		if(hasBounds)
		{
			bounds = new Bounds();
			if(!overrideBounds)
			{
				SpriteRenderer rnd = this.GetComponent<SpriteRenderer>();
				if( rnd != null ) bounds.Encapsulate (rnd.bounds.size);
				
				foreach(SpriteRenderer r in GetComponentsInChildren<SpriteRenderer>())
				{
					bounds.Encapsulate (r.bounds.size);
				}
			}
			else
			{
				bounds.Encapsulate (new Vector3(this.overrideBoundsRect.size.x, this.overrideBoundsRect.size.y, 0f));
			}
		}
		return bounds;
	}
	
	public virtual void UpdateBounds(bool force = false)
	{
		if(!force && !hasBounds) return;
		
		GetBounds ();
		if(!overrideBounds)
		{
			// Centres the box on the transform with z 0: size (2,3) at position (5,5) gives min
			// (4,3.5) and max (6,6.5).
			bounds.SetMinMax(
				new Vector3(transform.position.x-bounds.size.x*.5f, transform.position.y-bounds.size.y*.5f, 0f), 
				new Vector3(transform.position.x+bounds.size.x*.5f, transform.position.y+bounds.size.y*.5f, 0f));
		}
		else
		{
			bounds.SetMinMax(
				new Vector3(transform.position.x-bounds.size.x*.5f+this.overrideBoundsRect.x, transform.position.y-bounds.size.y*.5f+this.overrideBoundsRect.y, 0f), 
				new Vector3(transform.position.x+bounds.size.x*.5f+this.overrideBoundsRect.x, transform.position.y+bounds.size.y*.5f+this.overrideBoundsRect.y, 0f));
		}
		if(force)
		{
			// GetComponentsInChildren includes this object too, so a forced update recomputes it
			// once more along with every child element.
			foreach(WombatElement el in GetComponentsInChildren<WombatElement>())
			{
				el.UpdateBounds (false);
			}
		}
	}
	
	public WombatManager GetManager()
	{
		return manager;
	}
	
	public void Anchor()
	{
		if(anchorToManager)
		{
			// x is anchor.x across the manager width. Below 1, anchor.y puts the element's top
			// edge on its line; at 1 or more, its bottom edge. With top 10, height 20 and bounds
			// height 2, anchor.y 0 gives y 9 and anchor.y 1 gives y -9.
			Move (manager.left+(manager.width*anchor.x)+offset.x, manager.top-((manager.height*anchor.y)+(anchor.y<1f?bounds.size.y/2f:-bounds.size.y/2f))+offset.y, -11f+offset.z);
			UpdateBounds (true);
		}
	}
	
	public void Move(float x, float y, float z)
	{
		transform.position = new Vector3(x, y, z);
	}
	
	public void Move(float x, float y)
	{
		transform.position = new Vector3(x, y, transform.position.z);
	}
	
	public Rect GetPosition()
	{
		return new Rect(transform.position.x, transform.position.y, bounds.size.x, bounds.size.y);
	}
	
	public Vector3 GetAnchorPosition()
	{
		return new Vector3(manager.left+(manager.width*anchor.x)+offset.x, manager.top-((manager.height*anchor.y)+(anchor.y<1f?bounds.size.y/2f:-bounds.size.y/2f))+offset.y, -11f+offset.z);
	}
	
	void OnDrawGizmos()
	{
		if(dbgShowBounds)
		{
			Gizmos.color = Color.blue;
			Gizmos.DrawWireCube (bounds.center, new Vector3(bounds.size.x, bounds.size.y, 0f));
		}
	}
}
