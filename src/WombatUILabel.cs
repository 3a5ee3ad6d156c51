/*
 * Draws scaled text with an optional background, opacity and left-side icon, and keeps the style's
 * font size in step with the manager's scale.
 */
using UnityEngine;
using Wombat.Geom;

public class WombatUILabel : WombatUIBase
{
    public GUIStyle style;
    public float opacity = 1.0f;
    public string text;
    public Texture2D background;
	public Texture2D icon;
	public Rect iconLocation;
	public Vector2 iconPadding;
	public Vector2 textOffset;

	private int fontSize = 0;
	private float fontScale = 0;

    // Use this for initialization
    void Start ()
	{
        this.Init();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void BuildUI(WombatUIBuilder UI = null)
    {
		if (this.manager == null) {
			return;
		}

		// The style's authored size is captured once as the base, so rescaling always starts from
		// it and not from an already scaled value.
		if (this.fontSize == 0) {
			this.fontSize = this.style.fontSize;
		}


		// Rescales only when the scale changes: with base 40 and scale 2 the style gets 20.
		// fontScale starts at 0, so the first build always scales.
		if (this.fontScale != this.manager.scale) {
			this.style.fontSize = this.manager.ScaleFont(this.fontSize);
			this.fontScale = this.manager.scale;
		}

		UI = manager.Builder(UI);

        if (this.opacity < 1.0f) {

            GUI.color = new Color(1, 1, 1, this.opacity);

        }

		if (this.icon != null) {

			// Text shifts right by the icon width. The later OffsetX leaves a net offset of
			// -iconPadding.x while the icon is anchored top-left inside the pushed text rect.
			UI.OffsetX(this.iconLocation.width);

		}

		if (this.background != null) {

        	GUI.DrawTexture(UI.Anchor(location, this.anchor), this.background);

		}

        Rect rect = new Rect(this.location.x+this.textOffset.x, this.location.y+this.textOffset.y, this.location.width, this.location.height);
        GUI.Label(UI.Anchor(rect, this.anchor, true), this.text, this.style);

		if (this.icon != null) {

			UI.OffsetX(0-(iconLocation.width+iconPadding.x));
			GUI.DrawTexture(UI.Anchor(iconLocation, new Vector2(0, 0)), this.icon);

			// Clears both offsets on the shared builder, including any Y offset set by a caller.
			UI.RestoreOffsets();
		}
		
		GUI.color = new Color(1, 1, 1, 1);

		UI.Pop();
    }
}
