/*
 * Popup menu with load, save, quit and restart buttons. Awake finds the buttons; Start subscribes
 * their handlers and the manager's click event, and takes the game from the manager. Each button
 * closes the menu before handing off, and a click outside the menu's bounds closes it.
 */
using UnityEngine;

public class EDUICompactMenu : WombatElement {

	private WombatButton buttonLoad;
	private WombatButton buttonSave;
	private WombatButton buttonQuit;
	private WombatButton buttonRestart;

	private EDGame Game;

	void Start () {
		this.Init();
	}

	new void Awake () {
		// Hook_Click tests clicks against this element's bounds.
		this.hasBounds = true;
		this.Setup();
	}

	void Update () {
	
	}

	new public void Init () {
		base.Init();

		this.buttonLoad.onClick += Hook_LoadClick;
		this.buttonSave.onClick += Hook_SaveClick;
		this.buttonQuit.onClick += Hook_QuitClick;
		this.buttonRestart.onClick += Hook_RestartClick;
		this.manager.onClick += Hook_Click;

		this.Game = (EDGame) this.manager.Game;
	}

	new public void Setup () {
		base.Setup();
		
		this.buttonLoad = this.FindChild<WombatButton>("button-load");
		this.buttonSave = this.FindChild<WombatButton>("button-save");
		this.buttonQuit = this.FindChild<WombatButton>("button-quit");
		this.buttonRestart = this.FindChild<WombatButton>("button-restart");
	}

	public override void Cleanup () {
		// Only the manager subscription is removed; the button handlers stay attached.
		this.manager.onClick -= Hook_Click;
	}

	public void Hook_Click (object sender, WombatInputEvent e) {
		// Clicks inside the bounds, such as on the buttons, are left to the buttons' own handlers.
		if (!this.bounds.Contains(e.SanePosition(this.bounds))) {
			this.Close();
		}
	}

	public void Hook_LoadClick (object sender, WombatInputEvent e) {
		this.Close();
		this.Game.GameUI.ShowLoadDialog();
	}

	public void Hook_SaveClick (object sender, WombatInputEvent e) {
		this.Close();
		this.Game.GameUI.ShowSaveDialog();
	}

	public void Hook_QuitClick (object sender, WombatInputEvent e) {
		this.Close();
		this.Game.Quit();
	}

	public void Hook_RestartClick (object sender, WombatInputEvent e) {
		this.Close();
		// A new game starts only if the player confirms; it resets to normal speed and keeps the
		// current difficulty and mode.
		this.Game.GameUI.RequireConfirm("Start a new game ? All unsaved progress will be lost", (a, r) => {
			this.Game.SetSpeed(ED_GAME_SPEED.Normal, false);
			EDTools.InitNewGame(this.Game.gameDifficulty, this.Game.gameMode);
		}, "New Game");
	}
}
