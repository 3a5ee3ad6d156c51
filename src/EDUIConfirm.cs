/*
 * A confirm dialog with a title, text, an OK button and an optional cancel button. Awake finds the
 * child elements and Start hooks up the buttons, so Set works any time after Awake. OK closes the
 * dialog and then runs the callback given to Set; cancel only closes it.
 */
using UnityEngine;

public class EDUIConfirm : WombatElement {
	private WombatLabel labelTitle;
	private WombatLabel labelText;
	private WombatButton buttonOk;
	private WombatButton buttonCancel;

	private WombatElementEventHandler callback;

	void Start () {
		this.Init();
	}

	void Awake () {
		this.Setup();
	}

	new public void Setup () {
		base.Setup();

		this.labelTitle = this.FindChild<WombatLabel>("label-title");
		this.labelText = this.FindChild<WombatLabel>("label-text");
		this.buttonOk = this.FindChild<WombatButton>("button-ok");
		this.buttonCancel = this.FindChild<WombatButton>("button-cancel");
	}

	new public void Init () {
		base.Init();

		this.buttonOk.onClick += Hook_OkClick;
		// The instructions reuse this dialog with an OK button only.
		if (this.buttonCancel != null) {
			this.buttonCancel.onClick += Hook_CancelClick;
		}
	}

	public void Set (string text, WombatElementEventHandler callback, string title) {
		this.labelTitle.SetText(title);
		this.labelText.SetText(text);
		// A null callback is allowed; OK then only closes the dialog.
		this.callback = callback;
	}

	// Closes before the callback, so that a callback may open the dialog again.
	public void Hook_OkClick (object sender, WombatInputEvent e) {
		this.Close();
		if (this.callback != null) {
			this.callback(this, new WombatElementEvent(this));
		}
	}

	public void Hook_CancelClick (object sender, WombatInputEvent e) {
		this.Close();
	}
}
