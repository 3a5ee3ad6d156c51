/*
 * Gives each on-screen element a rectangle, an anchor and a visibility flag, and links it to a
 * manager taken from the main camera and to a parent element. Init must run before Move, because
 * Move hands the updated rectangle to that manager to resolve against the anchor. Child elements
 * are created from a resource name or an existing object, or found by name, then put under this
 * element's transform with wombatParent pointing back here. Focus and build events go to
 * subscribers with this element as sender.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base class for all UI elments in the game.
/// </summary>
public class WombatUIBase : MonoBehaviour
{
    public GUISkin skin; // override skin
    public Rect location; // Defines position
    public Rect realLocation; // Real Position in screen, assigned by the UIManager
    public Vector2 anchor; // Forces a position reference e.g. allows relative positioning
    public bool debug; // For debug output
    public bool visible = true;
    public List<WombatUIBase> children; // All directly connected child UI's
    // -- Solved UIHandlers
    [HideInInspector]
    public WombatUIManager manager;
    [HideInInspector]
    public WombatUIBase wombatParent; // It doesnt have to be a game object parent

    public event BuildUIEventHandler onBuildUI;
    public event FocusElementEventHandler onFocusChange;

    public void ToggleEnabled(bool b = true)
    {
    }

    public bool Visible()
    {
        // Both the component's enabled flag and the visible field must be true; clearing either
        // one hides the element.
        return enabled && visible;
    }

    void Start()
    {
    }

    public void Init()
    {
        // Until this runs, manager is null.
        manager = Camera.main.GetComponent<WombatUIManager>();
    }

    void Update()
    {
    }

    public void OnFocusChange(WombatUIFocusEvent e)
    {
        if (onFocusChange != null)
            onFocusChange(this, e);
    }

    public void OnBuildUI(WombatUIBuildEvent e)
    {
        if (onBuildUI != null)
            onBuildUI(this, e);
    }

    public T FindChild<T>(string childName) where T : WombatUIBase
    {
        Transform child = transform.Find(childName);
        // transform.Find matches names under this transform and accepts paths like "a/b"; with no
        // match nothing is reparented and null is returned.
        if (child != null)
            return SetChild<T>(child);
        return null;
    }

    public T AddChild<T>(string resourceName) where T : WombatUIBase
    {
        GameObject childObject = Instantiate(Resources.Load(resourceName)) as GameObject;
        childObject.transform.parent = transform;
        T child = childObject.GetComponent<T>();
        child.wombatParent = this;
        return child;
    }

    public T AddChild<T>(GameObject resource) where T : WombatUIBase
    {
        GameObject childObject = Instantiate(resource) as GameObject;
        childObject.transform.parent = transform;
        T child = childObject.GetComponent<T>();
        child.wombatParent = this;
        return child;
    }

    public T SetChild<T>(Transform obj) where T : WombatUIBase
    {
        // FindChild also calls this for a transform already under this one, so setting the parent
        // again leaves it in place.
        obj.parent = transform;
        T child = obj.GetComponent<T>();
        child.wombatParent = this;
        return child;
    }

    public Rect Move(float x, float y)
    {
        location.x = x;
        location.y = y;
        // Only x and y change, so width and height are kept. The anchored Rect is returned, not
        // stored, so location keeps the raw position.
        return manager.Anchor(location, anchor);
    }
}
