/*
 * Horizontal bar gauge: a child "fill" sprite is scaled along x by a fraction and shifted so that
 * its left edge lines up with the background's left edge.
 */
using UnityEngine;

public class EDRespawnGauge : MonoBehaviour {
	private SpriteRenderer fillRenderer;

	void Awake () {
		this.Init();
	}

	void Update () {
	
	}

	public void Init () {
		this.fillRenderer = transform.Find("fill").gameObject.GetComponent<SpriteRenderer>();
	}

	public void Toggle (bool b) {
		this.renderer.enabled = b;

		if (this.fillRenderer != null) {
			this.fillRenderer.renderer.enabled = b;
		}
	}

	public void SetState (float n) {
		if (this.fillRenderer != null) {
			this.fillRenderer.transform.localScale = new Vector3(n, 1f, 1f);
			// For a background 2 wide, fill at 0.5 and unit scale, x = −(1 − 0.5) = −0.5.
			this.fillRenderer.transform.localPosition = new Vector3(-((this.renderer.bounds.size.x / 2.0f) / transform.localScale.x - (this.fillRenderer.renderer.bounds.size.x / 2.0f) / transform.localScale.x), 0.0f, -1.0f);
		}
	}
}
