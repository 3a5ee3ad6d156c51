/*
 * Opens the management panel for this actor when the player clicks it. Awake subscribes Hook_Click
 * to the main camera's WombatManager click event, and OnDestroy removes it. The hook filters
 * clicks and registers Callback_Click through ValidateCallback with the actor's z. The callback
 * then shows either the trap UI or the unit UI.
 */
using UnityEngine;

public class EDActorManagable : MonoBehaviour {

	public GameObject upgradesTo;
	WombatManager manager;
	EDActorBase actor;


	void Awake()
	{
		actor = this.GetComponent<EDActorBase> ();
		manager = Camera.main.GetComponent<WombatManager>();
		manager.onClick += Hook_Click;
	}

	void OnDestroy()
	{
		if (manager != null)
		{
			manager.onClick -= Hook_Click;
		} 
	}

	public void Hook_Click(object sender, WombatInputEvent e) 
	{
		if (actor.Game.SpellLoaded () == true || actor.Game.IsActive () == false) {
			return;
		}

		// Clicks are ignored in these cases: a spell is loaded, the game is inactive, the actor's
		// AI is off, it has no Home, or the input moved.
		if (actor.aiEnabled == false || actor.Home == null || e.moved == true)
			return;

		if (e.IsWithin (collider2D.bounds))
		{
			e.ValidateCallback (Callback_Click, transform.position.z);
		}
	}
	
	public void Callback_Click(WombatInputEvent e) 
	{
		if (actor.type == ED_UNIT_TYPES.Trap) {
			actor.Game.GameUI.ShowManageTrapUI (actor);
		} else {
			actor.Game.GameUI.ShowManageUnitUI (actor);
		}
	}
}
