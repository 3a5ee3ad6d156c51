/*
 * Bar gauge with a left-aligned "fill" sprite and an optional text label that SetText finds on
 * first use; Toggle shows or hides the background, the fill and the label once found.
 */
using UnityEngine;

public class EDStatGauge : EDGameEntity {
	private SpriteRenderer fillRenderer;
	private WombatLabel labelText;
	
	public float value;

	void Awake () {
		this.Init();
	}

	public void Init () {
		this.fillRenderer = transform.Find("fill").gameObject.GetComponent<SpriteRenderer>();
	}

	public void Toggle (bool b) {
		if (this.renderer != null) {
			this.renderer.enabled = b;
		}

		if (this.fillRenderer != null) {
			this.fillRenderer.renderer.enabled = b;
		}

		if (this.labelText != null) {
			if (!b) {
				this.labelText.Close();
			} else {
				this.labelText.Show();
			}
		}
	}

	/// <summary>
	/// Full only when the fill scale is exactly 1, so a state of 1.2 or 0.999 is not full.
	/// </summary>
	public bool IsFull () {
		if (this.fillRenderer != null) {
			return this.fillRenderer.transform.localScale.x == 1f;
		}

		return false;
	}

	public void SetState (float n) {
		if (this.fillRenderer != null) {
			// A negative fraction draws as empty, but value keeps the raw n.
			this.fillRenderer.transform.localScale = new Vector3(Mathf.Max(n,0f), 1f, 1f);
			this.fillRenderer.transform.localPosition = new Vector3(-((this.renderer.bounds.size.x / 2.0f) / transform.localScale.x - (this.fillRenderer.renderer.bounds.size.x / 2.0f) / transform.localScale.x), 0.0f, -1.0f);
			this.value = n;
		}
	}

	public void SetText (string text) {
		if (this.labelText == null) {
			Transform labelTextTransform = transform.Find("label-text");
			
			if (labelTextTransform != null) {
				this.labelText = labelTextTransform.GetComponent<WombatLabel>();
			}
		}
		
		if (this.labelText != null) {
			// An empty string closes the label instead of showing blank text.
			if (text != string.Empty) {
				this.labelText.Show();
				this.labelText.SetText(text);
			} else {
				this.labelText.Close();
			}
		}
	}
}
