/*
 * Busy overlay whose title label is looked up in Awake and rewritten by SetText.
 */
using UnityEngine;

public class EDUIBusyShim : WombatElement {
	private WombatLabel labelTitle;

	void Start () {
		this.Init();
	}

	new void Awake () {
		this.Setup();
	}

	new public void Setup () {
		base.Setup();

		this.labelTitle = this.FindChild<WombatLabel>("label-title");
	}


	public void SetText (string text) {
		this.labelTitle.SetText(text);
	}
}
