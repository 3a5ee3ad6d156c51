using UnityEngine;

public class EffectMaterialSwap : MonoBehaviour {

	private Material restore;
	private float until;
	private bool flash;
	private bool active = false;

	// SetMaterial - puts temp on the object's sprites for duration, then restore; a flash does not replace a lasting swap
	public void SetMaterial (Material temp, Material restore, float duration, bool flash) {
		if (flash && active && !this.flash) {
			return;
		}
		this.restore = restore;
		this.flash = flash;
		until = Time.time + duration;
		active = true;
		Apply(temp);
	}

	void Update () {
		if (active && Time.time >= until) {
			active = false;
			Apply(restore);
		}
	}

	private void Apply (Material m) {
		foreach (SpriteRenderer r in GetComponentsInChildren<SpriteRenderer>()) {
			r.material = m;
		}
	}
}
