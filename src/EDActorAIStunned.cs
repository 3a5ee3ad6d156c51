/*
 * On entry, shows the stunned animation, action text and external visual, then holds while the
 * actor is stunned and alive. Cleanup ends the visual only when the stun is over or the actor has
 * died, and it resets phase so the announcement plays again next time.
 */
using UnityEngine;

public class EDActorAIStunned : EDActorAI
{


	

	// Constructor
	void Awake () { Init(); }
	void Update () { Progress(); }




	// Interface
	public override bool Progress()
	{
		if(phase == 0)
		{
			actor.SetVisual(ED_UNIT_ANIMATIONS.Stunned);
			ActionTextAnnounce();
			DisplayExternalVisual();
			phase ++;
		}
		return true;
	}

	
	public override void Cleanup()
	{
		if(actor.IsStunned() == false || actor.dead == true)
		{
			EndExternalVisual();
		}
		phase = 0;
	}
	
	public override bool Ready()
	{ return actor.IsStunned() && !actor.dead; }
	
	public override void Resume()
	{
		phase = 0;
		ResumeExternalVisual();
	}
}
