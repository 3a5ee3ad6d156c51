/*
 * Eases the alpha of every Renderer under the object toward 1 (FadeIn) or 0 (FadeOut) at speed per
 * second, while FadeOutTo jumps straight to a given alpha. The Min/Max clamp lands alpha exactly
 * on the target, so Update then stops. For example, speed 2 fades fully out in 0.5 s.
 */
using UnityEngine;

public class EffectFade : MonoBehaviour {

	public float speed = 1f;

	private float alpha = 1f;
	private float target = 1f;

	// speed is in alpha per second
	void Update () {
		if (alpha == target) {
			return;
		}
		alpha = (alpha < target) ? Mathf.Min(alpha + speed * Time.deltaTime, target) : Mathf.Max(alpha - speed * Time.deltaTime, target);
		SetAlpha(alpha);
	}

	public void FadeIn () {
		target = 1f;
	}

	public void FadeOut () {
		target = 0f;
	}

	// FadeOutTo - sets the alpha at once
	public void FadeOutTo (float a) {
		alpha = target = a;
		SetAlpha(a);
	}

	private void SetAlpha (float a) {
		foreach (Renderer r in GetComponentsInChildren<Renderer>()) {
			Color c = r.material.color;
			c.a = a;
			r.material.color = c;
		}
	}
}
