/*
 * Draws a background texture or flat-color panel, and acts as the parent rect for whatever is
 * built inside it through its build event.
 */
using UnityEngine;
using Wombat.Geom;

public class WombatUIPane : WombatUIBase
{
    public Color backgroundColor;
    public Texture2D background;
    private Texture2D colorTexture;

    // Use this for initialization
    void Start ()
	{
        this.Init();
	}
	
	// Update is called once per frame
	void Update ()
	{
	    
	}

    /// <summary>
    /// Hides the base Init. Without an assigned texture, the background color becomes a 1x1
    /// texture, which DrawTexture stretches over the pane.
    /// </summary>
    new public void Init()
    {
        base.Init();
        if (this.background ==  null)
        {
            this.SetBackground(this.backgroundColor);
        }
    }

    public void SetBackground(Color bg)
    {
        // The pane's own 1x1 texture is allocated once and recoloured on later calls.
        if (this.colorTexture == null)
        {
            this.colorTexture = new Texture2D(1, 1);
        }
        this.background = this.colorTexture;
        this.background.SetPixel(0, 0, bg);
        this.background.Apply();
    }

    public void SetBackground(Texture2D bg)
    {
        this.background = bg;
    }

    public void BuildUI (WombatUIBuilder UI = null)
    {
        UI = this.manager.Builder(UI);

            if (this.background != null)
            {
                GUI.DrawTexture(UI.Anchor(this.location, this.anchor, true), this.background);
            }

        this.OnBuildUI(new WombatUIBuildEvent(UI));
        UI.Pop();
    }
}
