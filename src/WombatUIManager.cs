/*
 * Scales a fixed design resolution to the real screen, anchors rects against the screen or a
 * parent rect, and turns touch and mouse input into events. Elements draw through a
 * WombatUIBuilder, which keeps a stack of parent rects in design units and converts each anchored
 * rect to screen pixels by dividing by the manager's scale. Each frame, Update polls input before
 * refreshing the scale and expiring the active element. During click handling, input events
 * collect candidate receivers; the one with the lowest z then gets a SendMessage. Focus and the
 * short-lived active element are time-limited WombatUIActiveElement records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Wombat.Geom;

public delegate void TouchMoveEventHandler (object sender, EventArgs e);
public delegate void TouchReleaseEventHandler (object sender, EventArgs e);
public delegate void TouchDownEventHandler (object sender, EventArgs e);
public delegate void MouseDownEventHandler (object sender, EventArgs e);
public delegate void MouseUpEventHandler (object sender, EventArgs e);
public delegate void ClickEventHandler (object sender, EventArgs e);

public class WombatUIFocusEvent : EventArgs {
    public bool state;
    public WombatUIBase element;

    public WombatUIFocusEvent (WombatUIBase e, bool s)
    {
        this.state = s;
        this.element = e;
    }
}

public class WombatUIBuildEvent : EventArgs
{
    public WombatUIBuilder UI;

    public WombatUIBuildEvent(WombatUIBuilder UI_)
    {
        this.UI = UI_;
    }
}

/// <summary>
/// Queued candidate for an exclusive action; z ranks it, and the lower z wins.
/// </summary>
public class WombatUIInputReceiver {

    public Component receiver;
    public string messageName;
    public float z;
    public object args;

    public WombatUIInputReceiver (Component recv, float zLevel, string msgName, object arg = null)
    {
        this.receiver = recv;
        this.messageName = msgName;
        this.z = zLevel;
        this.args = arg;
    }

}

public class WombatUIInputEvent : EventArgs
{
    public Vector3 position;
    public Vector3 screenPosition;
    public Vector2 deltaPosition;
    public int fingerId;
    public bool hasMoved = false;

    private WombatUIManager manager;

    /// <summary>
    /// Touch events stay in the manager's cache for one gesture and mouse events are created per
    /// press, so each list covers one interaction.
    /// </summary>
    private List<WombatUIInputReceiver> PotentialReceivers = new List<WombatUIInputReceiver>();

    public WombatUIInputEvent (Touch touch, WombatUIManager m) {

        // Converts the screen point to world space with the main camera, while screenPosition
        // keeps the raw pixels.
        this.position = Camera.main.ScreenToWorldPoint(touch.position);
        this.screenPosition = touch.position;
        this.deltaPosition = touch.deltaPosition;
        this.fingerId = touch.fingerId;
        this.manager = m;

    }

    public WombatUIInputEvent (Vector3 p, int f, WombatUIManager m) {

        this.position = Camera.main.ScreenToWorldPoint(p);
        this.screenPosition = p;
        this.fingerId = f;
        this.manager = m;

    }

    public bool PositionValidate(Rect area, bool assertUI = true)
    {

        // While any element holds the active slot, such as a button clicked within the last 0.5 s,
        // world-space hits are refused so a UI press does not also act on the scene.
        if (assertUI && this.manager.activeElement != null) {

            return false;
        }

        return area.Contains(this.position);
    }

    public bool PositionValidate(GameObject obj) {
    
        // A zero-direction 2D raycast returns the collider at the point, and only an exact match
        // with obj counts.
        RaycastHit2D clickedObject = Physics2D.Raycast(position, Vector2.zero);

        if (clickedObject.collider != null && clickedObject.collider.gameObject == obj) {

            return true;
        
        }

        return false;
    }

    public void ExlusiveAction(Component receiver, string messageName, float z, object args = null) {
        Debug.Log("Queuing for Exlusive action: "+receiver+" @ "+messageName+" on "+z+": "+this.PotentialReceivers.Count);
        this.PotentialReceivers.Add(new WombatUIInputReceiver(receiver, z, messageName, args));

    }

    /// <summary>
    /// Picks the receiver with the smallest z below 100. With equal z the first queued wins,
    /// because the comparison is strict. Example: with z 5 and z 2 queued, the z 2 receiver gets
    /// the message with its WombatUIInputReceiver as argument.
    /// </summary>
    public void FireExclusiveAction() {

       WombatUIInputReceiver receiver = null;
       float lowest_z = 100.0f;

       foreach (var r in this.PotentialReceivers)
       {

            if (r.z < lowest_z) {

                receiver = r;
                lowest_z = r.z;
            }
       }

       // we have a receiver
       if (receiver != null) {

            Debug.Log("Exlusive action: "+receiver.receiver+" @ "+receiver.messageName+" on "+receiver.z);
            receiver.receiver.SendMessage(receiver.messageName, receiver);

       }
    }

}

public class WombatUIBuilder
{
    /// <summary>
    /// Parent rects in design units, before offsets and scaling; the top entry is the parent for
    /// the next Anchor.
    /// </summary>
    private List<Rect> stack;
    private WombatUIManager manager;
    private float offsetY;
	private float offsetX;

    public WombatUIBuilder(WombatUIManager mgr)
    {
        this.stack = new List<Rect>();
        this.manager = mgr;
    }

    public Rect Push(Rect rect)
    {
        this.stack.Add(rect);
        return rect;
    }

    public void Pop()
    {
        if (this.stack.Count > 0) {

            this.stack.RemoveAt(this.stack.Count - 1);

        }
    }

    public Rect Scale(Rect rect) {

        return this.manager.Scale(rect);

    }

    /// <summary>
    /// A negative width or height means fill the parent minus margins: with parent width 500, x 20
    /// and width -30, the width becomes 500 - (20 + 30) = 450. Without a parent, the root size
    /// baseWidth*aspectRatios.x is used instead. If the result is not positive, the rect keeps its
    /// negative size.
    /// </summary>
    public Rect Anchor(Rect rect, Vector2 anchor, bool pushParent = false)
    {
        Rect theRect;

        // adjust rect size to parent if w or h is negative
        float fillWidth = 0;
        float fillHeight = 0;

        if (rect.width < 0) {

            fillWidth = (this.stack.Count > 0) ? (this.stack[this.stack.Count-1].width) : manager.baseWidth * this.manager.aspectRatios.x;
            fillWidth -= (rect.x - rect.width);

        }

        if (rect.height < 0) {

            fillHeight = (this.stack.Count > 0) ? (this.stack[this.stack.Count-1].height) : manager.baseHeight * this.manager.aspectRatios.y;
            fillHeight -= (rect.y - rect.height);

        }

        if (fillWidth > 0 || fillHeight > 0) {

            rect = new Rect(rect.x, rect.y, (fillWidth == 0) ? rect.width : fillWidth, (fillHeight == 0) ? rect.height : fillHeight);

        }

        if (this.stack.Count == 0) {

            theRect = manager.Anchor(rect, anchor);
        
        } else {

            theRect = manager.Anchor(rect, anchor, this.stack[this.stack.Count-1]);
        
        }

        // The pushed rect excludes the offsets and scale applied below, so children anchor in
        // unshifted design units.
        if (pushParent) {

            this.Push(theRect);

        }

		theRect.x += this.offsetX;
		theRect.y += this.offsetY;

        // Offsets are added in design units, then everything is divided by the manager's scale to
        // give screen pixels.
        return manager.Scale(theRect);
    }

    public int ScaleFont(int fontSize) {

        return this.manager.ScaleFont(fontSize);

    }

	public void OffsetY(float n) {

		this.offsetY += n;

	}

	public void OffsetX(float n) {

		this.offsetX += n;

	}

	public void RestoreOffsetX() {

		this.offsetX = 0;

	}

	public void RestoreOffsetY() {

		this.offsetY = 0;

	}

	public void RestoreOffsets() {

		this.RestoreOffsetX();
		this.RestoreOffsetY();

	}

    public Rect OffsetRect()
    {
        if (this.stack.Count > 0) {

            return this.stack[this.stack.Count-1];

        } else {

            return new Rect(0, 0, 0, 0);
        }
    }
}

public class WombatUIManager : MonoBehaviour
{
    public bool isMobile;
    /// <summary>
    /// Design resolution that all rects are authored in.
    /// </summary>
    public float baseWidth = 1080;
    public float baseHeight = 1920;
    /// <summary>
    /// A value of 1 scales by the width ratio; any other value uses the height ratio.
    /// </summary>
    public int primaryScale = 1;
    public float left;
    public float top;
    public float bottom;
    public float right;
    public float width;
    public float height;
    public float aspect;
    public float baseAspect;

    public Vector2 ratios;
    public Vector2 aspectRatios;
    public float scale;
    public float aspectScale;
    public float aspectScaleX;
    public float aspectScaleY;

    public object Game;

    public event TouchMoveEventHandler touchMoveEvent;
    public event TouchReleaseEventHandler touchReleaseEvent;
    public event TouchDownEventHandler touchDownEvent;
    public event MouseDownEventHandler mouseDownEvent;
    public event MouseUpEventHandler mouseUpEvent;
    public event ClickEventHandler clickEvent;

    private Dictionary<string, WombatUIInputEvent> inputEventCache;

    public WombatUIActiveElement activeElement;
    public WombatUIActiveElement focusedElement;

    public int inputBlock = 0;

    // Use this for initialization
    void Awake ()
	{
        // Example: a 1080x1920 design on a 540x960 screen gives ratios (2,2) and scale 2, so
        // design units are halved into pixels.
        this.ratios = new Vector2(baseWidth / Screen.width, baseHeight / Screen.height);
        this.scale = this.primaryScale == 1 ? this.ratios.x : this.ratios.y;

        this.baseAspect = this.baseWidth / this.baseHeight;
        this.aspect = (float) Screen.width / (float) Screen.height;
        this.aspectScale = this.baseAspect / this.aspect;

        // aspectRatios and the world bounds below are computed only here; Update refreshes only
        // ratios and scale.
        this.aspectRatios = this.AspectRatios(this.baseAspect, this.aspect);
        // These are the camera edges at depth 10 in world units. Screen y grows upward, so the
        // (0,0) corner gives bottom and the far corner gives top.
        Vector3 bottomLeft = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 10));
        Vector3 topRight = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 10));

        this.left = bottomLeft.x;
        this.right = topRight.x;
        this.bottom = bottomLeft.y;
        this.top = topRight.y;

        this.width = this.right - this.left;
        this.height = this.top - this.bottom;

        this.aspectScaleY = this.height / this.scale;
        this.aspectScaleX = this.width / this.scale;

		this.isMobile = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;

        this.inputEventCache = new Dictionary<string, WombatUIInputEvent> ();

    }

	void Start()
	{
	}

    /// <summary>
    /// Euclid's recursion, for example gdc(12, 8) → gdc(8, 4) → gdc(4, 0) → 4.
    /// </summary>
    public int gdc(int a, int b)
    {
        return b == 0 ? a:gdc(b, a % b);
    }

    /// <summary>
    /// Maps an aspect to a template size from the listed ratios. A candidate replaces the result
    /// when it is nearer than every earlier one or within 0.01. Portrait and landscape of the same
    /// ratio share a template. Example: 0.75 matches 3:4 exactly and returns (1920,1440), and no
    /// later candidate is nearer.
    /// </summary>
    public Vector2 AspectTemplate(float asp)
    {
        float aspDiff;
        float minDiff = 1000;
        Vector2 result = Vector2.zero;


        aspDiff = Mathf.Abs(asp - (16.0f / 9.0f));
        if (aspDiff < 0.01f || aspDiff < minDiff) {
            minDiff = aspDiff;
            result = new Vector2(1920, 1080);
        }

        aspDiff = Mathf.Abs(asp - (9.0f / 16.0f));
        if (aspDiff < 0.01f || aspDiff < minDiff) {
            minDiff = aspDiff;
            result = new Vector2(1920, 1080);
        }

        aspDiff = Mathf.Abs(asp - (16.0f / 10.0f));
        if (aspDiff < 0.01f || aspDiff < minDiff) {
            minDiff = aspDiff;
            result = new Vector2(1920, 1200);
        }

        aspDiff = Mathf.Abs(asp - (10.0f / 16.0f));
        if (aspDiff < 0.01f || aspDiff < minDiff) {
            minDiff = aspDiff;
            result = new Vector2(1920, 1200);
        }

        aspDiff = Mathf.Abs(asp - (4.0f / 3.0f));
        if (aspDiff < 0.01f || aspDiff < minDiff) {
            minDiff = aspDiff;
            result = new Vector2(1920, 1440);
        }

        aspDiff = Mathf.Abs(asp - (3.0f / 4.0f));
        if (aspDiff < 0.01f || aspDiff < minDiff) {
            minDiff = aspDiff;
            result = new Vector2(1920, 1440);
        }

        aspDiff = Mathf.Abs(asp - (3.0f / 2.0f));
        if (aspDiff < 0.01f || aspDiff < minDiff) {
            minDiff = aspDiff;
            result = new Vector2(1920, 1280);
        }

        aspDiff = Mathf.Abs(asp - (2.0f / 3.0f));
        if (aspDiff < 0.01f || aspDiff < minDiff) {
            minDiff = aspDiff;
            result = new Vector2(1920, 1280);
        }

        aspDiff = Mathf.Abs(asp - (5.0f / 4.0f));
        if (aspDiff < 0.01f || aspDiff < minDiff) {
            minDiff = aspDiff;
            result = new Vector2(1920, 1536);
        }

        aspDiff = Mathf.Abs(asp - (4.0f / 5.0f));
        if (aspDiff < 0.01f || aspDiff < minDiff) {
            minDiff = aspDiff;
            result = new Vector2(1920, 1536);
        }

        return result;
    }

    /// <summary>
    /// Component-wise template ratio. Base 1080x1920 (0.5625 → 1920x1080) against a 3:4 screen
    /// (1920x1440) gives (1, 0.75), so the root anchoring height becomes 1920*0.75 = 1440.
    /// </summary>
    public Vector2 AspectRatios(float aspectA, float aspectB)
    {
        Vector2 baseTemplate = this.AspectTemplate(aspectA);
        Vector2 screenTemplate = this.AspectTemplate(aspectB);

        return new Vector2(baseTemplate.x / screenTemplate.x, baseTemplate.y / screenTemplate.y);
    }

    /// <summary>
    /// The anchor is a fraction of the root size: anchor values below 1 add the rect offset, 1 or
    /// above subtract it, and rect size times anchor is removed. Example with root width 1080, x 20
    /// and width 100: anchor 1 gives 1080 - 20 - 100 = 960, which is 20 from the right edge. Anchor
    /// 0.5 gives 540 + 20 - 50 = 510.
    /// </summary>
    public Rect Anchor(Rect rect, Vector2 anchor)
    {
        return new Rect(rect) {

            y = anchor.y * (this.baseHeight * this.aspectRatios.y) + (anchor.y < 1.0f ? rect.y : -rect.y) - (rect.height * anchor.y),
            x = anchor.x * (this.baseWidth * this.aspectRatios.x) + (anchor.x < 1.0f ? rect.x : -rect.x) - (rect.width * anchor.x)

        };
    }

    /// <summary>
    /// Same rule, measured against the parent's size and then moved by the parent's origin.
    /// </summary>
    public Rect Anchor(Rect rect, Vector2 anchor, Rect parentRect)
    {
        return new Rect(rect) {
            y = anchor.y * (parentRect.height) + (anchor.y < 1.0f ? rect.y : -rect.y) - (rect.height * anchor.y) + parentRect.y,
            x = anchor.x * (parentRect.width) + (anchor.x < 1.0f ? rect.x : -rect.x) - (rect.width * anchor.x) + parentRect.x
        };
    }

    public Rect Scale(Rect rect)
    {
        // Converts design units to pixels; all four values share one factor, so aspect is kept.
        return new Rect(rect.x / this.scale, rect.y / this.scale, rect.width / this.scale, rect.height / this.scale);
    }

    public int ScaleFont(int size) {

        return (int)(size / this.scale);

    }


    /// <summary>
    /// Reuses the caller's builder so nested elements share its parent stack and offsets; a new
    /// builder starts with an empty stack.
    /// </summary>
    public WombatUIBuilder Builder(WombatUIBuilder UI = null)
    {
        if (UI != null) {

            return UI;
        }

       return new WombatUIBuilder(this);
    }
        

	private void HandleInput()
	{
		WombatUIInputEvent ioe;

		// Each finger keeps one cached event from first sight until Ended or Canceled, so hasMoved
		// and queued receivers persist across the gesture.
		foreach (var touch in Input.touches) {

			inputEventCache.TryGetValue("touch-" + touch.fingerId, out ioe);

			if (ioe == null) {

				ioe = new WombatUIInputEvent (touch, this);
				inputEventCache.Add ("touch-" + touch.fingerId, ioe);

			} else {

				ioe.deltaPosition = touch.deltaPosition;
				ioe.position = Camera.main.ScreenToWorldPoint(touch.position);
				ioe.screenPosition = touch.position;
			}

			// Once any Moved phase has been seen, the later release is not treated as a click.
			if (touch.phase == TouchPhase.Began) {

				this.OnTouchDown (ioe);

			} else if (touch.phase == TouchPhase.Moved) {

				this.OnTouchMove (ioe);
                ioe.hasMoved = true;

			} else if (touch.phase == TouchPhase.Ended) {
				
				this.OnTouchRelease (ioe);
				inputEventCache.Remove ("touch-" + touch.fingerId);

			} else if (touch.phase == TouchPhase.Canceled) {

				inputEventCache.Remove ("touch-" + touch.fingerId);
			}


		}

        // Only one button per frame is reported; if several change together, the lowest index
        // wins.
        int btn = -1;

        if (Input.GetMouseButtonDown(0)) {

            btn = 0;
        } else if (Input.GetMouseButtonDown(1)) {

            btn = 1;
        } else if (Input.GetMouseButtonDown(2)) {

            btn = 2;
        }

        if (btn > -1) {

            this.OnMouseDown(new WombatUIInputEvent(Input.mousePosition, btn, this));

        }

        btn = -1;

        if (Input.GetMouseButtonUp(0)) {

            btn = 0;
        } else if (Input.GetMouseButtonUp(1)) {

            btn = 1;
        } else if (Input.GetMouseButtonUp(2)) {

            btn = 2;
        }

        if (btn > -1) {
            

            ioe = new WombatUIInputEvent(Input.mousePosition, btn, this);

            this.OnMouseUp(ioe);

        }

    }

	// Update is called once per frame
	void Update ()
	{
		this.HandleInput ();

        // Ratios and scale are recomputed each frame, so resolution changes reach later builds.
        this.ratios = new Vector2(baseWidth / Screen.width, baseHeight / Screen.height);
        this.scale = this.primaryScale == 1 ? this.ratios.x : this.ratios.y;

        // The active slot expires by time, even if no UnsetActiveElement arrives.
        if (this.activeElement != null && !this.activeElement.Active())
        {
            this.activeElement = null;
        }
    }

    /// <summary>
    /// The default 0.5 s is the window during which PositionValidate(Rect) refuses world hits.
    /// </summary>
    public void SetActiveElement(WombatUIBase element, float d = 0.5f) {

        this.activeElement = new WombatUIActiveElement(element, d);

    }

    /// <summary>
    /// Only the holder can release the slot, so another element's Unset leaves it in place.
    /// </summary>
    public void UnsetActiveElement(WombatUIBase element) {

        if (this.activeElement != null && this.activeElement.HasOwnership(element)) {

            this.activeElement = null;

        }
    }

    private void OnTouchMove(EventArgs e)
	{

        if (this.touchMoveEvent != null) {

            this.touchMoveEvent (this, e);

        }
	}

	private void OnTouchRelease(EventArgs e) {

        // A touch counts as a click only without movement. Focus is checked first, then click
        // listeners run and may queue receivers, and FireExclusiveAction dispatches after them.
        // With no click listener, nothing is dispatched.
        if (this.clickEvent != null && !((WombatUIInputEvent) e).hasMoved)
        {

            this.SetFocusFromInput((WombatUIInputEvent)e);
            this.clickEvent (this, e);
            ((WombatUIInputEvent)e).FireExclusiveAction();

        }

		if (this.touchReleaseEvent != null) {

			this.touchReleaseEvent (this, e);

		}
    }

	private void OnTouchDown(EventArgs e) {

		if (this.touchDownEvent != null) {

			this.touchDownEvent (this, e);

		}
	}

    private void OnMouseDown(EventArgs e)
    {

        if (this.mouseDownEvent != null)
        {

            this.mouseDownEvent(this, e);

        }
    }

    private void OnMouseUp(EventArgs e)
    {

        if (this.mouseUpEvent != null)
        {

            this.mouseUpEvent(this, e);

        }

        // Unlike touches, mouse releases always count as clicks, and receivers queued by click
        // listeners are dispatched after the focus check.
        if (this.clickEvent != null)
        {
            this.clickEvent(this, e);
        }

        this.SetFocusFromInput((WombatUIInputEvent)e);
        ((WombatUIInputEvent)e).FireExclusiveAction();
    }

    public Rect SpriteRect(SpriteRenderer r) {

        return new Rect(r.bounds.min.x, r.bounds.min.y, r.bounds.size.x, r.bounds.size.y);
    }

    /// <summary>
    /// Projects the world rect's corners to screen pixels and multiplies by scale to return design
    /// units.
    /// </summary>
    public Rect ScreenRect(Rect r)
    {
        Vector3 min = Camera.main.WorldToScreenPoint(new Vector3(r.x, -r.y, 0));
        Vector3 max = Camera.main.WorldToScreenPoint(new Vector3(r.x + r.width, -(r.y + r.height), 0));

        return new Rect(min.x * this.scale, min.y * this.scale, (max.x - min.x) * this.scale, (min.y - max.y) * this.scale);
    }

    /// <summary>
    /// The new element is told first, then the old one is blurred if different. The 0.1 s window
    /// stops the same input from blurring it at once.
    /// </summary>
    public void Focus(WombatUIBase e)
    {
        e.OnFocusChange(new WombatUIFocusEvent(e, true));
        if (this.focusedElement != null && !this.focusedElement.HasOwnership(e))
        {
            this.Blur(this.focusedElement.element);
        }

        this.focusedElement = new WombatUIActiveElement(e, 0.1F);
    }

    public void Blur(WombatUIBase e)
    {
        e.OnFocusChange(new WombatUIFocusEvent(e, false));
        if (this.focusedElement != null && this.focusedElement.HasOwnership(e))
        {
            this.focusedElement = null;
        }
    }

    public void SetFocusFromInput(WombatUIInputEvent e)
    {
        // After the window, input outside the focused element's last drawn rect blurs it. y is
        // flipped because input counts from the bottom and IMGUI from the top.
        if (this.focusedElement != null && !this.focusedElement.Active())
        {
            if (!this.focusedElement.element.realLocation.Contains(new Vector3(e.screenPosition.x, Screen.height - e.screenPosition.y, 0)))
            {
                this.Blur(this.focusedElement.element);
            }
        }
    }
}

/// <summary>
/// Time-limited ownership record used for both the active slot and focus.
/// </summary>
public class WombatUIActiveElement
{
    public WombatUIBase element;
    private float activatedAt;
    private float duration;

    public WombatUIActiveElement(WombatUIBase e, float d = 0.5f)
    {
        this.activatedAt = Time.time;
        this.element = e;
        this.duration = d;
    }

    public bool HasOwnership(WombatUIBase e)
    {
        return e == this.element;
    }

    public bool Active()
    {
        // True for duration seconds from construction, measured with Time.time.
        return Time.time - this.activatedAt < this.duration;
    }
}
