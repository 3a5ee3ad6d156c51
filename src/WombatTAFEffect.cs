/*
 * Press effect for a sprite element: shrinks it to a fixed scale and can swap its material. The
 * originals are remembered so RestoreNow can put them back.
 */
using System;
using UnityEngine;
using Wombat.Geom;

[Serializable]
public class WombatTAFEffect
{
    public Vector3 scale;
    public Material material;
	public bool active;

    private Vector3 origScale;
    private Material origMaterial;

	private float activeUntil;	

	public WombatTAFEffect(){
	}

    public void Apply(WombatElement e) {
        
        // A zero scale means unset and defaults to 95%; the value is absolute, not relative to the
        // current scale.
        if (this.scale == Vector3.zero) {

            this.scale = new Vector3(0.95f, 0.95f, 1f);

        }

        // Originals are captured only on the first Apply, so repeat presses do not record the
        // pressed state. RestoreNow before any Apply sets the scale to zero.
        if (this.origScale == Vector3.zero) {

            this.origScale = e.transform.localScale;

        }

        e.transform.localScale = this.scale;

        SpriteRenderer renderer = e.GetComponent<SpriteRenderer>();

        if (renderer != null) {

            if (this.origMaterial == null) {

                this.origMaterial = renderer.material;

            }

            if (this.material != null) {

                renderer.material = this.material;

            }
        }
    }

	public void RestoreNow(WombatElement e) {

		this.activeUntil = 0f;

        if (this.origMaterial != null)
        {
            e.GetComponent<SpriteRenderer>().material = this.origMaterial;
        }

		e.transform.localScale = this.origScale;
		
	}

}
