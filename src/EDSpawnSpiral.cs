/*
 * Clickable spawn spiral on a floor that opens the hire-unit UI. Start subscribes ClickHook to the
 * main camera's WombatManager clicks, and OnDestroy removes the subscription. A click that passes
 * the filters is handed back with this object's depth, and the callback selects the spiral and
 * retires the hire-creature hint.
 */
using UnityEngine;

public class EDSpawnSpiral : EDGameEntity {

	public EDFloor Floor;
	public int region;
	public Sprite appearanceSelected;
	public GameObject gauge;
	public bool busy = false;
	
	private Sprite appearanceUnselected;
	private WombatManager manager;
	private bool selected = false;
	public bool locked = false;
	private EDGame Game;

	private SpriteRenderer spriteRenderer;
	private Color origColor;

	void Awake () {
		spriteRenderer = GetComponent<SpriteRenderer>();
		// Kept so that ToggleBusy(false) can undo the half-transparent busy tint.
		origColor = spriteRenderer.material.color;
	}

	void Start () {
		manager = Camera.main.GetComponent<WombatManager>();
		manager.onClick += ClickHook;
		Game = (EDGame)manager.Game;
		appearanceUnselected = spriteRenderer.sprite;
	}

	public void ClickHook(object sender, WombatInputEvent e) {
		// Clicks are ignored when the spiral has no floor, is hidden or was dragged; the next
		// check also ignores them during spell targeting, while the game is inactive, or while the
		// spiral is busy.
		if (Floor == null || !renderer.enabled || e.moved) {
			return;
		}
		if (Game.SpellLoaded() || !Game.IsActive() || busy) {
			return;
		}
		if (MyBounds().Contains(e.position)) {
			e.ValidateCallback(new WombatInputEventCallback(ClickCallback), transform.position.z);
		}
	}

	public float X () {
		return transform.localPosition.x;
	}

	public void ClickCallback (WombatInputEvent e) {
		Game.GameUI.ShowHireUnitUI(this);
		ToggleSelect(true);
		Game.GetHintManager().Deactivate(EDHintManager.ID_HIRE_CREATURE);
	}

	public void ToggleLock (bool b) {
		locked = b;
	}

	public void ToggleBusy (bool b) {
		busy = b;
		if (!b) {
			spriteRenderer.material.color = origColor;
		} else {
			spriteRenderer.material.color = new Color(1f, 1f, 1f, 0.5f);
		}
	}

	public void ToggleSelect (bool b) {
		selected = b;
		GetComponent<SpriteRenderer>().sprite = b ? appearanceSelected : appearanceUnselected;
	}

	public void Toggle (bool b) {
		renderer.enabled = b;
	}

	private void OnDestroy () {
		// manager is still null if Start never ran, so there is nothing to unsubscribe.
		if (manager != null) {
			manager.onClick -= ClickHook;
		}
	}
}
