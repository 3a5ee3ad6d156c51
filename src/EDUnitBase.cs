/*
 * Base for animated units. SetVisualN applies a visual through SetSmartVisual, re-applies the flip
 * when that succeeds, re-applies the hidden state, and then stores the id. Init applies
 * defaultVisual only while visualId is still 0.
 */
using UnityEngine;

public class EDUnitBase : EDGameVisualEntity {
	private int visualId = 0;

	public bool debug = false;
	public int defaultVisual = 1;

	void Start () {
		Init();
	}

	public void Init () {
		if (visualId == 0) {
			SetVisualN(defaultVisual);
		}
	}

	public int VisualId () {
		return visualId;
	}

	public bool SetVisual (int visual) {
		return SetVisualN(visual);
	}

	public bool SetVisual (ED_UNIT_ANIMATIONS visual) {
		return SetVisual((int)visual);
	}
	
	public bool SetVisualN (int visual) {
		bool resp = SetSmartVisual(visual);
		if (resp) {
			Flip (flipDirection);
		}
		if (hidden) {
			Hide();
		} else {
			Show();
		}
		visualId = visual;
		return resp;
	}

	override public bool SetSmartVisual(int visual) {
		base.SetSmartVisual(visual);
		if (Anim == null) {
			return true;
		}
		// The animator reads the chosen visual from its "visualid" integer parameter.
		Anim.SetInteger("visualid", visual);
		return true;
	}
}
