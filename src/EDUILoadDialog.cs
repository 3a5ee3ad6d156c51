/*
 * A four-slot save/load dialog. Awake finds the slot and cancel buttons, Start hooks their clicks,
 * and Prepare reads the save index to label each slot. In save mode, a click saves at once into an
 * empty slot or asks the confirm object first. In load mode, a filled slot starts the Game scene
 * with that slot, and an empty one does nothing. Prepare and SetConfirmObject must run before any
 * slot click, since the index and confirm start null.
 */
using UnityEngine;

public class EDUILoadDialog : WombatElement {
	// Set in the inspector: the "save-dialog" saves to a slot, the "load-dialog" loads from it.
	public bool saveMode = false;

	public event WombatInputEventHandler onCancel;

	private WombatButton[] slots;
	private WombatButton buttonCancel;
	private EDUIConfirm confirm;
	private EDSaverIndex index;

	void Start () {
		this.Init();
	}

	void Awake () {
		this.Setup();
	}

	new public void Setup () {
		base.Setup();

		// Prepare reads entries[0] to entries[3] by the same index, so the save index needs at
		// least four entries.
		this.slots = new WombatButton[4];
		for (int i = 0; i < this.slots.Length; i++) {
			this.slots[i] = this.FindChild<WombatButton>("slot-" + i);
		}
		this.buttonCancel = this.FindChild<WombatButton>("button-cancel");
	}

	new public void Init () {
		base.Init();

		foreach (WombatButton slot in this.slots) {
			slot.onClick += Hook_SlotClick;
		}
		this.buttonCancel.onClick += Hook_CancelClick;
	}

	public void SetConfirmObject (EDUIConfirm confirm) {
		this.confirm = confirm;
	}

	// Reads the save index each time the dialog is shown.
	public override void Prepare () {
		this.index = EDGameSaveTools.GetIndex();

		for (int i = 0; i < this.slots.Length; i++) {
			EDSaverGamestate s = this.index.entries[i];
			if (s == null) {
				this.slots[i].SetLabel("Empty slot");
			} else {
				this.slots[i].SetLabel(EDResolve.ResolveGameMode(s.gameMode) + " - " + EDResolve.ResolveDifficulty(s.difficulty)
					+ "\nScore " + (int) s.score + "  " + EDTools.FormatPlayTime(s.played));
			}
		}
	}

	public void Hook_SlotClick (object sender, WombatInputEvent e) {
		// IndexOf maps the clicked button back to its slot number, 0 to 3.
		int slot = System.Array.IndexOf(this.slots, sender);

		if (this.saveMode) {
			if (this.index.entries[slot] == null) {
				this.Save(slot);
			} else {
				this.Close();
				// The lambda captures slot, so confirming later saves into the slot clicked here.
				this.confirm.Set("Overwrite the game saved in this slot?", (object s, WombatElementEvent ev) => {
					this.Save(slot);
				}, "Overwrite");
				this.confirm.Show();
			}
		} else if (this.index.entries[slot] != null) {
			GameObject loader = new GameObject("Loader");
			loader.AddComponent<EDGameLoading>().saveGame = slot;
			// DontDestroyOnLoad keeps the Loader and its slot number alive across the load of the
			// Game scene.
			DontDestroyOnLoad(loader);
			Application.LoadLevel("Game");
		}
	}

	public void Hook_CancelClick (object sender, WombatInputEvent e) {
		if (this.onCancel != null) {
			this.onCancel(this, e);
		}
	}

	private void Save (int slot) {
		((EDGame) this.manager.Game).SaveGame(slot);
		this.Close();
	}
}
