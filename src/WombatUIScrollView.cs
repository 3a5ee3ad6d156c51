/*
 * Wraps an IMGUI scroll view around content built by build-event listeners, and scrolls it from
 * touch drags reported by the manager. Root instances draw themselves in OnGUI, while nested ones
 * are drawn by their parent's build.
 */
using System;
using UnityEngine;
using Wombat.Geom;
using Wombat;

public class WombatUIScrollView : WombatUIBase
{
    public Rect space;
    public bool showHorizontalScrollbar;
    public bool showVerticalScrollbar;

    private Vector2 scrollPosition;
    private Rect lastRenderLocation;

    // Use this for initialization
    void Start ()
	{
        this.Init();
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

    public void Init()
    {
        base.Init();
        // Subscribes once per Init, so every touch move anywhere on screen reaches Scroll.
        manager.touchMoveEvent += Scroll;

    }

    private void Scroll(object sender, EventArgs e) {

        WombatUIInputEvent p = (WombatUIInputEvent) e;

        // Last drawn area, with y mirrored against the screen height for comparison with the
        // touch's screen position.
        Rect r = new Rect (this.lastRenderLocation.x, Screen.height - (this.lastRenderLocation.y + this.lastRenderLocation.height), this.lastRenderLocation.width, this.lastRenderLocation.height);

        if (r.Contains (p.screenPosition)) {

            // The drag delta is scaled by screen/area size and 1.5: in a 540-wide area on a 1080
            // screen, a 10-pixel drag scrolls 30. x is subtracted and y added because touch y
            // grows upward while scroll y grows downward.
            this.scrollPosition.x -= (p.deltaPosition.x * (Screen.width / this.lastRenderLocation.width) * 1.5f);
            this.scrollPosition.y += (p.deltaPosition.y * (Screen.height / this.lastRenderLocation.height) * 1.5f);

        }
    }

	public void BuildUI (WombatUIBuilder UI = null, bool popAnchors = false)
	{
        UI = manager.Builder(UI);
        GUI.skin = skin;
 
        Rect scrollArea =  UI.Anchor(location, anchor);
        this.lastRenderLocation = scrollArea;

        if (!this.manager.isMobile) {
            this.scrollPosition = GUI.BeginScrollView(scrollArea, this.scrollPosition, UI.Scale(this.space));
        } else {
            // On mobile the scrollbars get GUIStyle.none, so only dragging scrolls.
            this.scrollPosition = GUI.BeginScrollView(scrollArea, this.scrollPosition, UI.Scale(this.space), GUIStyle.none, GUIStyle.none);
        }

        // Drops the caller's top parent rect before children build, so they anchor against the
        // level above it.
        if (popAnchors) {
            UI.Pop();

        }

        this.OnBuildUI(new WombatUIBuildEvent(UI));

		GUI.EndScrollView();

	}

	void OnGUI ()
	{
        if (wombatParent == null) {

            BuildUI(null, false);            
        }
    }

}
