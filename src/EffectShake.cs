/*
 * Jitters the object's local position by a random offset for a set time and disables itself when
 * idle. Each frame removes the previous offset before adding a new one, so the base position does
 * not drift. A ShakeFor during a running shake resets strength and end time but keeps the first
 * origPosition.
 */
using UnityEngine;

public class EffectShake : EffectBase {

	public float power = 0.03f;
	public float easeOut = 0.95f;
	public bool restoreOrigPosition = true;

	private Vector3 origPosition;
	private Vector3 offset;
	private float until;
	private float strength;

	void Awake () {
		enabled = false;
	}

	// ShakeFor - jitters the object by up to power, easing by easeOut each frame (0 keeps the set easeOut)
	public void ShakeFor (float duration, float easeOut) {
		if (easeOut > 0) {
			this.easeOut = easeOut;
		}
		if (!enabled) {
			origPosition = transform.localPosition;
			offset = Vector3.zero;
		}
		strength = power;
		until = Time.time + duration;
		enabled = true;
	}

	void Update () {
		transform.localPosition -= offset;
		if (Time.time >= until) {
			if (restoreOrigPosition) {
				transform.localPosition = origPosition;
			}
			offset = Vector3.zero;
			enabled = false;
			return;
		}
		offset = new Vector3(Random.Range(-strength, strength), Random.Range(-strength, strength), 0);
		transform.localPosition += offset;
		// With power 0.03 and easeOut 0.95, the range runs 0.03, then 0.0285, then about 0.0271.
		strength *= easeOut;
	}
}
