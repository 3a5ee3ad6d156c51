/*
 * Central controller for the in-game interface. Awake looks up each child panel by name and
 * subscribes to its show and close events, and Start wires clicks on empty space to closing every
 * overlay. Most Show methods first call CloseOverlays so that one panel is open at a time, then
 * pause the game, either directly or through an onShow hook, and the onClose hooks resume it.
 * Panels tied to a floor move the camera and record which element holds it, so only that element's
 * close restores the view. Game-over and shim fades are delayed through two timers ticked in
 * Update.
 */
using UnityEngine;

/// <summary>
/// Parameterless callback type; ShowGameOver runs one after the game-over view has opened.
/// </summary>
public delegate void EDCommonDelegate( );

public class EDGameUI : WombatElement {
	/// <summary>
	/// Found in Awake by looking up the scene object named "Game".
	/// </summary>
	public EDGame Game;

	private EDUIControlBar ControlBar;
	private WombatElement ConstructFloorUI;
	private EDUIHireUnit HireUnitUI;
	private EDUIHireBoss HireBossUI;
	private EDUIManageUnit ManageUnitUI;
	private EDUIManageTrap ManageTrapUI;
	private EDUISpellBook SpellBookUI;
	private EDUITopBar TopBar;
	private EDUICompactMenu Menu;
	private EDUIConfirm Confirm;
	private EDUIConfirmIAP ConfirmIAP;
	private EDUIInstructions InstructionsUI;
	private EDUILoadDialog LoadDialog;
	private EDUILoadDialog SaveDialog;
	private EDUIGameOverView GameOverUI;
	private EDUIHeroInfo HeroInfoUI;
	private WombatElement Shim;
	private EDUIBusyShim BusyShim;
	private WombatUITimer GameOverDelayTimer;
	private WombatUITimer FadeShimTimer;

	/// <summary>
	/// Camera position saved by CameraFocusOnFloor and put back by CameraRestorePosition.
	/// </summary>
	private Vector3 OldCameraPosition;
	/// <summary>
	/// Element that currently holds the camera focus; null while the camera is free, which is what
	/// CameraLocked reports.
	/// </summary>
	private WombatElement cameraFocusReason;

	/// <summary>
	/// Store identifiers passed to the rating prompt in RequestRating: an Apple app id and an
	/// Android app URL.
	/// </summary>
	public string rateIOS;
	public string rateAndroid;

	void Awake() {
		this.Setup();

		this.Game = GameObject.Find("Game").GetComponent<EDGame>();

		// Every child named here must exist, or calling GetComponent on the null result of Find
		// throws a NullReferenceException during Awake.
		this.ControlBar = transform.Find("controlbar").GetComponent<EDUIControlBar>();
		this.ConstructFloorUI = transform.Find("construct-floor").GetComponent<WombatElement>();
		this.HireUnitUI = transform.Find("hire-unit").GetComponent<EDUIHireUnit>();
		this.HireBossUI = transform.Find("hire-boss").GetComponent<EDUIHireBoss>();
		this.ManageUnitUI = transform.Find("manage-unit").GetComponent<EDUIManageUnit>();
		this.ManageTrapUI = transform.Find("manage-trap").GetComponent<EDUIManageTrap>();
		this.SpellBookUI = transform.Find("spellbook").GetComponent<EDUISpellBook>();
		this.TopBar = transform.Find("top-bar").GetComponent<EDUITopBar>();
		this.Menu = transform.Find("menu").GetComponent<EDUICompactMenu>();
		this.Confirm = transform.Find("confirm").GetComponent<EDUIConfirm>();
		this.ConfirmIAP = transform.Find("confirm-iap").GetComponent<EDUIConfirmIAP>();
		this.LoadDialog = transform.Find("load-dialog").GetComponent<EDUILoadDialog>();
		this.SaveDialog = transform.Find("save-dialog").GetComponent<EDUILoadDialog>();
		this.GameOverUI = transform.Find("game-over").GetComponent<EDUIGameOverView>();
		this.InstructionsUI = transform.Find("instructions").GetComponent<EDUIInstructions>();
		this.HeroInfoUI = FindChild<EDUIHeroInfo>("hero-info");
		this.Shim = FindChild<WombatElement>("fade-shim");
		this.BusyShim = FindChild<EDUIBusyShim>("busy");

		// Confirming in the spell book copies the selection into the control bar slots; cancelling
		// a load or save dialog just hides it.
		this.SpellBookUI.onConfirm += Hook_SpellSelectionConfirm;
		this.TopBar.onRequestMenu += Hook_RequestMenu;
		this.LoadDialog.onCancel += Hook_LoadDialogCancel;
		this.SaveDialog.onCancel += Hook_SaveDialogCancel;

		// Multicast handlers run in subscription order, so on close the camera is restored before
		// the game resumes. Hero info, confirm, save dialog and instructions pause through onShow
		// here. Hire unit, hire boss, construct floor and spell book pause inside their Show
		// methods and only hook the resume.
		this.HireUnitUI.onClose += this.Hook_RestoreCameraOnClose;
		this.HireUnitUI.onClose += this.Hook_ResumeOnClose;
		this.ConstructFloorUI.onClose += this.Hook_RestoreCameraOnClose;
		this.ConstructFloorUI.onClose += this.Hook_ResumeOnClose;
		this.HeroInfoUI.onClose += this.Hook_ResumeOnClose;
		this.HeroInfoUI.onShow += this.Hook_PauseOnOpen;
		this.Confirm.onClose += this.Hook_ResumeOnClose;
		this.Confirm.onShow += this.Hook_PauseOnOpen;
		this.HireBossUI.onClose += this.Hook_RestoreCameraOnClose;
		this.HireBossUI.onClose += this.Hook_ResumeOnClose;
		this.SaveDialog.onClose += this.Hook_ResumeOnClose;
		this.SaveDialog.onShow += this.Hook_PauseOnOpen;
		this.SpellBookUI.onClose += this.Hook_ResumeOnClose;
		this.InstructionsUI.onShow += this.Hook_PauseOnOpen;
		this.InstructionsUI.onClose += this.Hook_ResumeOnClose;

		// These timers only advance when Update ticks them.
		this.GameOverDelayTimer = new WombatUITimer();
		this.FadeShimTimer = new WombatUITimer();
	}

	void Start() {
		this.Init();

		// Stays at the origin until CameraFocusOnFloor records a real position.
		this.OldCameraPosition = Vector3.zero;

		// A click that no element catches closes every overlay.
		this.manager.onEmptyClick += Hook_OnEmptyClick;
		// Every panel starts hidden, whatever its state in the scene.
		this.CloseOverlays();

		// Both dialogs are given the single Confirm panel to use for their own prompts.
		this.LoadDialog.SetConfirmObject(this.Confirm);
		this.SaveDialog.SetConfirmObject(this.Confirm);
	}

	public bool CameraLocked () {
		return this.cameraFocusReason != null;
	}

	/// <summary>
	/// Runs after every camera move, so the manager's bounds and the two bars follow the new view.
	/// </summary>
	public void ReAnchor () {
		this.manager.UpdateBounds();
		this.ControlBar.Anchor();
		this.TopBar.Anchor();
	}

	/// <summary>
	/// Closes every panel and the fade shim; the control bar and top bar stay open, and only
	/// ShowGameOver(bool) closes them.
	/// </summary>
	public void CloseOverlays () {
		this.HideGameOver();
		this.HideConstructFloorUI();
		this.HideHireUnitUI();
		this.HideHireBossUI();
		this.HideManageUnitUI();
		this.HideManageTrapUI();
		this.HideSpellBookUI();
		this.HideConfirm();
		this.HideConfirmIAP();
		this.HideBusy();
		this.HideMenu();
		this.HideLoadDialog();
		this.HideSaveDialog();
		this.HideHeroInfoUI();
		this.HideInstructionsUI();
	
		this.Shim.Close();
	}

	/// <summary>
	/// Only these four panels count; the menu, dialogs and info panels do not.
	/// </summary>
	public bool IsMajorOverlayOpen () {
		return this.HireUnitUI.IsActive()
			|| this.SpellBookUI.IsActive()
			|| this.ConstructFloorUI.IsActive()
			|| this.Confirm.IsActive();
	}

	/// <summary>
	/// With a positive delay, the call reschedules itself with the default delay of zero, so the
	/// timer's callback takes the immediate path below.
	/// </summary>
	public void FadeShimIn (float delay = 0) {
		if (delay > 0) {
			this.FadeShimTimer.Set(delay, () => {
				FadeShimIn();
			});

			return;
		}

		// Any time scale under one, including a pause at zero, is set back to normal speed before
		// the fade starts.
		if (Time.timeScale < 1) {
			Time.timeScale = 1;
		}

		// FadeOutTo(0f) runs before Show so that the fade-in starts from transparent instead of
		// from the shim's last opacity.
		EffectFade FadeEffect = this.Shim.GetComponent<EffectFade>();
		FadeEffect.FadeOutTo(0f);
		this.Shim.Show();
		FadeEffect.FadeIn();
	}

	public void Hook_OnEmptyClick (object sender, WombatInputEvent e) {
		this.CloseOverlays();	
	}

	public void Notify (string text, string sub = "", bool now = false, EDUINotifyCallback callback = null) {
		this.ControlBar.Notify(text, sub, now, callback);
	}

	public void NotifySuccess (string msg, string sub = "", bool now = false, EDUINotifyCallback callback = null) {
		this.ControlBar.NotifySuccess(msg, sub, now, callback);
	}

	/// <summary>
	/// Failures default to showing now, while Notify and NotifySuccess default to false.
	/// </summary>
	public void NotifyFailure (string msg, string sub = "", bool now = true, EDUINotifyCallback callback = null) {
		this.ControlBar.NotifyFailure(msg, sub, now, callback);
	}

	public void CameraFocusOnFloor (EDFloor Floor, WombatElement uiElement, bool adjust = true) {
		float floorTop = Floor.transform.position.y + Floor.Height();
		// The previous position is saved before the move so CameraRestorePosition can return to
		// it.
		this.OldCameraPosition = Camera.main.transform.position;

		// Marks the camera as locked by this panel; only this panel's close will restore the view.
		this.cameraFocusReason = uiElement;

		// The camera is recentred at x 0. With adjust, y = floorTop + (panel height − half the
		// manager height) + 1. For a floor at y 10 with height 4, a panel height of 6 and a
		// manager height of 8, that gives 14 + (6 − 4) + 1 = 17. Without adjust, y is just the
		// floor top; z is kept in both cases.
		if (adjust) {
			Camera.main.transform.position = new Vector3(0, floorTop + (uiElement.bounds.size.y - this.manager.height / 2) + 1, Camera.main.transform.position.z);
		} else {
			Camera.main.transform.position = new Vector3(0, floorTop, Camera.main.transform.position.z);
		}

		this.ReAnchor();
	}

	public void CameraRestorePosition (WombatElement uiElement) {
		// potential issue: this can restore camera first after another opens after
		// safeguard against this, because we know there should be only one possible
		// occurence of a locking element. Dungeon must be finished to start another
		// according to current game specifications.
		if (this.cameraFocusReason == uiElement) {
			Camera.main.transform.position = this.OldCameraPosition;
			this.cameraFocusReason = null;
			// The element's bounds are recomputed for the restored camera position.
			uiElement.UpdateBounds(true);
		}

		// Re-anchoring runs even when another element holds the focus and the camera stays where
		// it is.
		this.ReAnchor();
	}

	public void Hook_RestoreCameraOnClose (object sender, WombatElementEvent e) {
		this.CameraRestorePosition(e.element);
	}

	public void Hook_ResumeOnClose (object sender, WombatElementEvent e) {
		this.Game.Resume(false);
	}

	public void Hook_PauseOnOpen (object sender, WombatElementEvent e) {
		this.Game.Pause();
	}

	public void HideConstructFloorUI () {
		this.ConstructFloorUI.Close();
	}

	/// <summary>
	/// Show comes before the camera move and Anchor after it, so the panel is placed against the
	/// focused view. The pause happens here because this panel has no onShow pause hook.
	/// </summary>
	public void ShowConstructFloorUI (EDFloor Floor) {
		this.CloseOverlays();
		this.ConstructFloorUI.Show();
		this.CameraFocusOnFloor(Floor, this.ConstructFloorUI);
		this.ConstructFloorUI.Anchor();
		this.Game.Pause();
	}

	/// <summary>
	/// Same order as ShowConstructFloorUI, with the spawn spiral's floor as the focus and the
	/// spiral set as the hire target after anchoring.
	/// </summary>
	public void ShowHireUnitUI (EDSpawnSpiral S) {
		this.CloseOverlays();
		this.HireUnitUI.Show();
		this.CameraFocusOnFloor(S.Floor, this.HireUnitUI);
		this.HireUnitUI.Anchor();
		this.HireUnitUI.SetTarget(S);
		this.Game.Pause();
	}

	public void HideHireUnitUI () {
		this.HireUnitUI.Close();
	}

	/// <summary>
	/// No explicit pause; the onShow hook subscribed in Awake pauses the game.
	/// </summary>
	public void ShowHeroInfoUI (EDActorHero heroActor) {
		this.CloseOverlays();
		this.HeroInfoUI.Show();
		this.HeroInfoUI.Set(heroActor);
	}

	public void HideHeroInfoUI () {
		this.HeroInfoUI.Close();
	}

	/// <summary>
	/// The pending boss is set before Show. The camera is not moved, so the camera-restore hook on
	/// close only re-anchors.
	/// </summary>
	public void ShowHireBossUI (EDBossSpawnPending pending) {
		this.CloseOverlays();
		this.HireBossUI.SetPending(pending);
		this.HireBossUI.Show();
		this.Game.Pause();
	}

	public void HideHireBossUI () {
		this.HireBossUI.Close();
	}

	public void ShowManageUnitUI (EDActorBase  actor) {
		this.CloseOverlays();
		this.ManageUnitUI.Show();
		this.ManageUnitUI.SetActor(actor);
	}

	public void HideManageUnitUI () {
		this.ManageUnitUI.Close();
	}

	/// <summary>
	/// An actor that is not an EDActorTrap reaches SetActor as null through the as cast.
	/// </summary>
	public void ShowManageTrapUI (EDActorBase actor) {
		this.CloseOverlays();
		this.ManageTrapUI.Show();
		this.ManageTrapUI.SetActor(actor as EDActorTrap);
	}

	public void HideManageTrapUI () {
		this.ManageTrapUI.Close();
	}

	public EDUIControlBar GetControlBar () {
		return this.ControlBar;
	}

	public EDUITopBar GetTopBar () {
		return this.TopBar;
	}

	public void Hook_RequestMenu (object sender, WombatElementEvent e) {
		this.ShowMenu();
	}

	/// <summary>
	/// Opens over whatever else is showing; unlike most Show methods, it does not close overlays
	/// first.
	/// </summary>
	public void ShowMenu () {
		this.Menu.Show();
	}

	public void HideMenu () {
		this.Menu.Close();
	}

	public void RequireConfirm (string text, WombatElementEventHandler callback, string title = "Are you Sure?") {
		this.Confirm.Set(text, callback, title);
		this.ShowConfirm();
	}

	/// <summary>
	/// Hiding the purchase confirmation first keeps the two confirm panels from stacking;
	/// ShowConfirmIAP does not do the reverse.
	/// </summary>
	public void ShowConfirm () {
		this.HideConfirmIAP();
		this.Confirm.Show();
	}

	public void HideConfirm () {
		this.Confirm.Close();	
	}

	public void RequireConfirmIAP (string productId, WombatElementEventHandler callback) {
		this.ConfirmIAP.SetProduct(productId, callback);
		this.ShowConfirmIAP();
	}

	public void ShowConfirmIAP () {
		this.ConfirmIAP.Show();
	}

	public void HideConfirmIAP () {
		this.ConfirmIAP.Close();	
	}

	/// <summary>
	/// Set runs after Show with a null callback, and the onShow hook pauses the game.
	/// </summary>
	public void ShowInstructionsUI (string title, string text) {
		this.InstructionsUI.Show();
		this.InstructionsUI.Set(text, null, title);
	}

	public void HideInstructionsUI () {
		this.InstructionsUI.Close();
	}

	/// <summary>
	/// Does not close other panels; the busy shim closes only through HideBusy or CloseOverlays.
	/// </summary>
	public void ShowBusy (string text) {
		this.BusyShim.SetText(text);
		this.BusyShim.Show();
	}

	public void HideBusy () {
		this.BusyShim.Close();
	}

	public void ShowLoadDialog () {
		this.CloseOverlays();
		this.LoadDialog.Show();
	}

	public void HideLoadDialog () {
		this.LoadDialog.Close();
	}

	public void Hook_LoadDialogCancel (object sender, WombatInputEvent e) {
		this.HideLoadDialog();
	}

	public void ShowSaveDialog () {
		this.CloseOverlays();
		this.SaveDialog.Show();
	}

	public void HideSaveDialog () {
		this.SaveDialog.Close();
	}

	public void Hook_SaveDialogCancel (object sender, WombatInputEvent e) {
		this.HideSaveDialog();
	}

	/// <summary>
	/// The spell book pauses here directly; only its close is hooked to resume.
	/// </summary>
	public void ShowSpellBookUI () {
		this.CloseOverlays();
		this.SpellBookUI.Show();
		this.Game.Pause();
	}

	public void HideSpellBookUI () {
		this.SpellBookUI.Close();
	}

	/// <summary>
	/// Selected spells fill control bar slots from 0 in order, so three selections set slots 0, 1
	/// and 2. Slots beyond the selection are not touched here.
	/// </summary>
	public void Hook_SpellSelectionConfirm (object Sender, WombatElementEvent e) {
		int i = 0;

		foreach (GameObject spellPrefab in this.SpellBookUI.GetSelectedSpells()) {
			this.ControlBar.SetSpell(i++, spellPrefab);
		}
	}

	public GameObject[] GetSelectedSpells () {
		return this.SpellBookUI.GetSelectedSpells();
	}

	public void SetSelectedSpells (GameObject[] spells) {
		this.SpellBookUI.SetSelectedSpells(spells);
	}
	
	public void HideGameOver () {
		this.GameOverUI.Close();
	}

	/// <summary>
	/// While the delay timer is running, further calls return at once, so a pending game-over is
	/// never rescheduled. The shim fade uses its own delay and may start before or after the view
	/// opens. When the timer fires, the view opens, the rating counter advances, then callback
	/// runs, so callback must not be null.
	/// </summary>
	public void ShowGameOver (float delay, bool victory, EDCommonDelegate callback, float delayShim = 0f) {
		if (!this.GameOverDelayTimer.Idle()) {
			return;
		}

		this.FadeShimIn(delayShim);

		this.GameOverDelayTimer.Set(delay, () => {
			ShowGameOver(victory);
			this.RequestRating();
			callback();
		});
	}

	/// <summary>
	/// Besides running CloseOverlays, this also closes the control bar and top bar, which
	/// CloseOverlays leaves open.
	/// </summary>
	public void ShowGameOver (bool victory) {
		this.CloseOverlays();
		this.ControlBar.Close();
		this.TopBar.Close();
		this.GameOverUI.Show();
		this.GameOverUI.Set(victory);
	}

	/// <summary>
	/// Pushes the player level and experience to the control bar, and the level alone to the spell
	/// book.
	/// </summary>
	public void SyncLevel (bool unlockAnim = true) {
		int level = this.Game.PlayerLevel();

		this.ControlBar.UpdateStatLevel(level, this.Game.PlayerExp(), unlockAnim);
		this.SpellBookUI.SyncLevel(level);
	}

	/// <summary>
	/// Both delays only progress while this component receives Update.
	/// </summary>
	void Update () {
		this.GameOverDelayTimer.Update();
		this.FadeShimTimer.Update();
	}

	/// <summary>
	/// Counts calls in player preferences and shows the native rate prompt on the third. A missing
	/// key reads as 0, and the stored count then becomes 1, 2, then 3 with the prompt. After that
	/// the read value is always 3, the new count of 4 is never stored, and the prompt does not
	/// repeat.
	/// </summary>
	public void RequestRating () {
		int NextRequestCount = PlayerPrefs.GetInt("rating_request_v1.5");
		NextRequestCount = NextRequestCount + 1;

		if (NextRequestCount <= 3) {
			PlayerPrefs.SetInt("rating_request_v1.5", NextRequestCount);
		}

		if (NextRequestCount == 3) {
			MobileNativeRateUs rate = new MobileNativeRateUs("Like Wicked Lair?", "Please rate to support future updates!");

			rate.SetAppleId(this.rateIOS);
			rate.SetAndroidAppUrl(this.rateAndroid);

			rate.Start();
		}
	}
}
