using UnityEngine;
using System;

public class EDActorAI : MonoBehaviour
{
	public int phase = 0;
	public int priority = 0;
	public float coolDown = 0;
	public string uid;
	public bool debug = false;
	public GameObject externalVisual;
	public float externalVisualDuration;
	public Vector3 externalVisualOffset;
	public float duration;
	public int minLevel = 0;
	public bool onlyWhenAlert = true;
	public bool onlyOutOfCombat = false;
	public bool onlyWithinDungeonBounds = false;
	public bool onlyWhenUnafflicated;
	public bool onlyWhenInControl;
	public int requiredDepth;
	public bool interruptable = true;

	[HideInInspector]
	public float effectUntil;
	[HideInInspector]
	public bool effectActive;
	public ED_ACTION_TEXT actionTextType = ED_ACTION_TEXT.AbilityUse;
	public string usageName;
	public float coolDownUntil;
	[HideInInspector]
	public EDGame Game;
	[HideInInspector]
	public EDActorBase actor;
	[HideInInspector]
	public WombatUITimer timer;
	public float creation_t;

	private WombatUITimer externalVisualTimer;
	private EDGameEntity ExternalVisual; // pointer for external visuals
	
	private void Awake ()
	{
		Init ();
	}

	public void Init()
	{
		creation_t = Time.time;
		actor = GetComponent<EDActorBase> ();
		Game = (EDGame)actor.manager.Game;
		timer = new WombatUITimer();
	}
	
	private void Update ()
	{
		Progress();
	}

	public int Priority()
	{
		return priority;
	}

	public bool CoolDownReady()
	{
		return (Time.time > coolDownUntil);
	}

	public bool DisplayExternalVisual ()
	{
		if (externalVisual == null) return false;
		if (externalVisualTimer == null) externalVisualTimer = new WombatUITimer();
		if (externalVisualTimer.Idle() || externalVisualTimer.Ended ())
		{
			ExternalVisual = (Instantiate (externalVisual) as GameObject).GetComponent<EDGameEntity> ();
			ExternalVisual.SetParent(actor.Visual().gameObject);
			ExternalVisual.Move(externalVisualOffset.x, externalVisualOffset.y, externalVisualOffset.z);
			externalVisualTimer.Set(externalVisualDuration);
		} else return false;
		return true;
	}

	public bool DisplayExternalVisualAtActor(EDActorBase Actor)
	{
		if (Actor == null) return false;
		if (externalVisual == null) return false;
		EDGameEntity visual = (Instantiate (externalVisual) as GameObject).GetComponent<EDGameEntity> ();
		visual.SetParent(Actor.Visual().gameObject);
		visual.Move(externalVisualOffset.x, externalVisualOffset.y, externalVisualOffset.z);
		Destroy(visual.gameObject, externalVisualDuration);
		return true;
	}

	public bool DisplayExternalVisualAtLocation(Vector3 loc)
	{
		if (externalVisual == null) return false;
		EDGameEntity visual = (Instantiate (externalVisual) as GameObject).GetComponent<EDGameEntity> ();
		visual.SetParent(actor.CurrentFloor().gameObject);
		visual.Move(loc.x, loc.y, loc.z);
		Destroy(visual.gameObject, externalVisualDuration);
		return true;
	}
	
	public void ProgressExternalVisual()
	{
		if (externalVisualTimer == null) return;
		if (!externalVisualTimer.Idle() && externalVisualTimer.Ended()) 
		{
			EndExternalVisual();
		}
	}

	public void EndExternalVisual()
	{
		if (externalVisualTimer != null) externalVisualTimer.Reset();
		if (ExternalVisual != null)
		{
			Destroy(ExternalVisual.gameObject);
			ExternalVisual = null;
		}
	}

	public void ResumeExternalVisual()
	{
		if (ExternalVisual == null) DisplayExternalVisual();
	}
	 
	/* Activate - Called when the actor(player) has the effect, turning it active */
	public virtual void Activate()
	{
		effectUntil = Time.time + duration;
		effectActive = true;
	}

	/* Clear - Called when the actor no longer has effect */
	public virtual void Clear(bool force=false)
	{
		if (!CheckRequirements()) force = true;
		if (force || Time.time > effectUntil) 
		{
			if (effectActive)
			{
				effectActive = false;
				ClearEffects();
			}
		}
	}	

	/* ActiveUntil - returns the time in seconds till this effect ends. Returns 0 is this is not active */
	public float ActiveUntil ()
	{
		if (effectActive) 
		{
			float remain = effectUntil - Time.time;
			return remain > 0 ? remain : 0;
		}
		else return 0;
	}


	/* Cleanup is invoked when the associated defensive motion has ended */
	public virtual void Cleanup ()
	{
		
	}
	
	/* Invoked when Clear() ends an active effect */
	public virtual void ClearEffects ()
	{
		
	}


	/* EndAndSetCoolDown - sets the cooldown timer */
	public virtual void EndAndSetCoolDown()
	{
		phase = 0;
		timer.Reset();
		if (coolDown > 0)
		{
			coolDownUntil = Time.time + coolDown;
		}
		actor.OnAIEnd(new EDActorAIEvent(actor, this, false));
	}
	
	/* ActionTextAnnounce - generates action text for the AI use */
	public virtual void ActionTextAnnounce ()
	{
		actor.Game.ActionText(actor, actionTextType, usageName);
	}

	/* ActioTextAnnounce (with other actor specified) - generates action text for the AI use */
	public virtual void ActionTextAnnounce (EDActorBase other)
	{
		actor.Game.ActionText(other, actionTextType, usageName);
	}
	
	public virtual bool Ready ()
	{
		return true;
	}
	
	public virtual bool Prepare ()
	{
		return true;
	}

	/* CheckRequirements - when false, Clear() forces the effect to end */
	public virtual bool CheckRequirements()
	{
		return true;
	}
	
	/* Resume - Invoked when en event/trigger that normally causes the Actions to run (for example - arriving in a room)
	 * Useful for re-establishing external visual effects and other situations when the Actor had been interrupted from its action */
	public virtual void Resume()
	{
		
	}

	public virtual bool RequireSave ()
	{
		return false;
	}

	/* GetActor () - returns actor which this AI behaviour is attached to - for WombatEvents */
	public EDActorBase GetActor()
	{
		return actor;
	}
	
	public void Reset ()
	{
		
	}


	public bool CanBeUsed ()
	{
		if (actor.dead) return false;
		if (timer == null) return false;
		if (!CoolDownReady ()) return false;
		if (effectActive) return false;
		if (onlyWhenAlert && !actor.CanAct()) return false;
		if (actor.StatLevel () < minLevel) return false;
		if (onlyOutOfCombat && actor.offensiveTarget != null) return false;
		if (onlyWithinDungeonBounds && !actor.IsWithinDungeonBounds()) return false;
		if (onlyWhenUnafflicated) 
		{
			if (actor.IsPoisoned () || actor.IsBleeding ()) return false;
		}
		if (onlyWhenInControl) if (actor.IsMindControlled ()) return false;
		if (requiredDepth > 0) if (actor.CurrentFloor ().level < requiredDepth) return false;
		return true;
	}

	/* Progress() - the main logic to be ran while AI is in charge of determining actor behaviour */
	public virtual bool Progress ()
	{
		if (actor.Game.Paused()) return false;
		return CanBeUsed ();
	}
	

	public float ExternalVisualX ()
	{
		if (ExternalVisual != null)
		{
			return ExternalVisual.transform.position.x;
		} else return 0;
	}

	public virtual string GetUID()
	{
		return (uid == null || uid == string.Empty) ? GetType().ToString () : uid;
	}

	/* For save-logic */
	public virtual EDSaverAIState SaverObject ()
	{
		float remain = coolDownUntil - Time.time;
		return new EDSaverAIState (){ name = GetUID (), cooldownRemaining = (remain > 0 ? remain : 0), phase = phase, timerRemaining = timer.Remaining(), timerQuery = timer.query_t, activeUntil = ActiveUntil () };
	}

	/* For load-logic */
	public virtual void LoadFromSaverObject(EDSaverAIState data)
	{
		phase = data.phase;

		if (data.timerRemaining > 0)
		{
			timer.Reset();
			timer.Set(data.timerRemaining);
			timer.query_t = data.timerQuery;
		}
		coolDownUntil = Time.time + data.cooldownRemaining;
		if (data.activeUntil > 0) 
		{
			Activate ();
			effectUntil = Time.time + data.activeUntil;
		}
	}

	/* For load-logic - ai will be destroyed once used. */
	public virtual void LoadFromOther(EDActorAI ai)
	{
		phase = ai.phase;
		timer.Reset();
		timer.Set(ai.timer.Remaining());
		timer.query_t = ai.timer.query_t;
		coolDownUntil = ai.coolDownUntil;
		if (ai.effectActive)
		{
			Activate ();
			effectUntil = ai.effectUntil;
		}
	}
	
	public virtual void FinalizeDestroy()
	{
		
	}
	
	void OnDestroy ()
	{
		FinalizeDestroy();
	}
}
