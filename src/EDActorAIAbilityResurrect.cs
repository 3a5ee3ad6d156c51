using UnityEngine;

 /* Wretch, ClassAbility, Resurrect - Monster caused to revive itself via ai. */
public class EDActorAIAbilityResurrect : EDActorAI 
{
	private EDActorBase resurrectTarget;

	void Awake () 
	{
		Init ();
	}

	void Update () 
	{
		Progress ();
	}

	public new void Init()
	{
		base.Init();
		actor.onOtherDeath += new EDActorDeathEventHandler(Hook_OtherDeath);
	}

	public void Hook_OtherDeath(object Sender, EDActorDeathEvent e)
	{
		if (e.Actor.group == actor.group)
		{
			Debug.Log ("Other group member died");
			resurrectTarget = e.Actor;
		}
	}

	public override void Resume()
	{
		phase = 0;
	}

	public override bool Progress ()
	{
		if (!base.Progress()) return false;
		if (phase == 0) {
			if (timer.Idle()) 
			{
				if (resurrectTarget != null && !resurrectTarget.dead) resurrectTarget = null; // A stored target alive again needs no revival
				if (resurrectTarget == null) // If no target from a death event, look for an already dead friend
				{
					foreach(EDActorBase friend in actor.GetFriendsInRange(actor.manager.width, delegate(EDActorBase x) { return x.dead; }, true))
					{
						Debug.Log ("Found already dead friend "+friend);
						resurrectTarget = friend;
						break;
					}
				}
				if (resurrectTarget == null) return false;
				actor.SetVisual (ED_UNIT_ANIMATIONS.Channel);
				DisplayExternalVisualAtActor(resurrectTarget);
				ActionTextAnnounce (resurrectTarget);
				timer.Set (2); // Channel time
			} else if (timer.Ended()) 
			{
				timer.Reset();
				phase++;
			} 
		} else if (phase == 1) {
			if (resurrectTarget != null)
			{
				resurrectTarget.CancelDeath ();
				resurrectTarget = null; // Use up the target
				EndAndSetCoolDown ();
			}
		} 
		return true;
	}

	public override bool Ready ()
	{
		return (resurrectTarget != null && resurrectTarget.dead) || actor.FriendsExist(delegate(EDActorBase x) { return x.dead; }, true);
	}
}
