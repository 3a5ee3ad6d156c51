/*
 * Draws a vertical fill gauge whose height follows a 0 to 1 fill state, cropping the fill texture
 * instead of squashing it.
 */
using UnityEngine;
using Wombat.Geom;

public class WombatUIGauge : WombatUIBase
{
    public Texture2D fillTexture;
    public float fillState = 0.0f;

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
        if (!this.visible) {
            return;
        }

        UI = manager.Builder(UI);

        // rect is the size of the fill area, which begins as the full gauge rect
        Rect rect = new Rect(this.location.x, this.location.y, this.location.width, this.location.height);

        // scale the fillArea rect height to match fill state
        rect.height *= this.fillState;

        // Anchor and scale the fill area
        this.realLocation = UI.Anchor(rect, this.anchor, true);

        // The UV rect (0,0,1,fillState) shows only the lower part of the texture: at fillState
        // 0.25 a 200-unit gauge draws 50 units showing the bottom quarter.
        GUI.DrawTextureWithTexCoords(this.realLocation, this.fillTexture, new Rect(0, 0, 1, this.fillState));

        this.OnBuildUI(new WombatUIBuildEvent(UI));

        UI.Pop();
    }

    public void SetFillState(float fs)
    {
        // Clamps to 0..1, so 1.4 becomes 1 and -0.2 becomes 0; writing fillState directly skips
        // this clamp.
        this.fillState = Mathf.Min(Mathf.Max(0.0f, fs), 1.0f);
    }
}
