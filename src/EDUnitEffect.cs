/*
 * Effect unit that takes its default visual from defaultAnimation. Cloud and UnstableCloud
 * cross-fade instantly to their animator states, and any other value returns false.
 */
using UnityEngine;

public class EDUnitEffect : EDUnitBase {

	public ED_SPELL_ANIMATION defaultAnimation;

	void Start () {
		defaultVisual = (int)defaultAnimation;
		Init();
	}

	override public bool SetSmartVisual(int visual) {
		base.SetSmartVisual(visual);

		// Cloud Effect
		if (visual == (int)ED_SPELL_ANIMATION.Cloud) {
			Anim.CrossFade("cloud", 0);
			return true;
		}
		else if (visual == (int)ED_SPELL_ANIMATION.UnstableCloud) {
			Anim.CrossFade("slow-pillow", 0);
			return true;
		}
		return false;
	}
}
