/*
 * Element with one text label; its Setup only looks up the label and skips the base setup.
 */
using UnityEngine;

public class EDUIChatBubble : WombatElement {

	private WombatLabel labelText;

	void Awake () {
		this.Setup();
	}

	new public void Setup () {
		this.labelText = FindChild<WombatLabel>("label-text");
	}
	
	public void SetText (string text) {
		this.labelText.SetText(text);
	}
}
