/*
 * Draws a textured button through IMGUI and raises its click event when pressed. A press also
 * claims the manager's active-element slot, so world-space input underneath is refused for a short
 * time. The button's rect is pushed as the builder's parent, so the child label and any
 * build-event listeners lay out inside it. The closing Pop then removes that rect.
 */
using System;
using UnityEngine;
using Wombat.Geom;

public class WombatUIButton : WombatUIBase
{

    public Texture2D background;
    public string caption;

	public bool stretchToFill;

    private WombatUILabel label;

	public event ClickEventHandler click;

	// Use this for initialization
	void Start ()
	{
        this.Init();

        // The label child is looked up once here, so a button without it draws no caption.
        this.label = this.FindChild<WombatUILabel>("label");
	}

	// Update is called once per frame
	void Update ()
	{
	    
	}

    private void OnClick(EventArgs e)
    {
        if (this.click != null)
        {
            this.click(this, e);
        }
    }

    public void BuildUI(WombatUIBuilder UI = null)
    {
        UI = this.manager.Builder(UI);
        Rect r = UI.Anchor(location, this.anchor, true);

        if (debug)
        {
            Debug.Log("Button rect(scaled) "+r);
        }

        GUI.DrawTexture(r, this.background);

        if (GUI.Button(r, String.Empty)) {

            this.OnClick(EventArgs.Empty);

            this.manager.SetActiveElement(this); 

        } else {

            this.manager.UnsetActiveElement(this);

        }

        if (this.label != null) {

            this.label.text = this.caption;
            this.label.BuildUI(UI);

        }
        
        this.OnBuildUI(new WombatUIBuildEvent(UI));

        UI.Pop();
    }
}
