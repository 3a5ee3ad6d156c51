/*
 * Channeled summon whose Execute first dismisses the creature this ability summoned before. It
 * then spawns a new creature on the current floor, the overworld or the lair, at the actor's X or
 * at a fixed position. It sets lifetime, level, home, owner and a hire visual on the creature. It
 * also links the two deaths: the summoner's beforeDeath dismisses the creature, and the creature's
 * onDeath removes that hook.
 */
using UnityEngine;

public class EDActorAIAbilitySummonCreature : EDActorAIChanneledAbility {
    public GameObject creature;

    public float liveTime;
    public int levelOffset;

    public ED_FLOOR_TYPES toLocation;
    public float toPosition;

    public bool shareHome = true;

    private EDActorBase CreatureActor;

    public override void Execute()
    {
        //only one creature summon allowed at a time!
        if (CreatureActor != null)
        {
            CreatureActor.Death(ED_ACTOR_DEATH_SOURCES.Dismissal, null);
            CreatureActor = null;
        }

        CreatureActor = (Instantiate(creature) as GameObject).GetComponent<EDActorBase>();

        EDFloor dest = actor.CurrentFloor();
        float pos = actor.X();

        if(toLocation == ED_FLOOR_TYPES.Overworld)
        {
            dest = actor.Game.Overworld;
        }else if(toLocation == ED_FLOOR_TYPES.Lair)
        {
            dest = actor.Game.Lair;
        }

        // Zero keeps the summoner's X; any other value, negative ones included, becomes the
        // position.
        if (toPosition != 0)
            pos = toPosition;

        CreatureActor.MoveToFloor(dest, pos, actor.FloorOffsetY());

        // A liveTime of -1 or below leaves the creature alive until it is killed or dismissed; any
        // larger value schedules its death.
        if (liveTime > -1f)
            CreatureActor.DelayedDeath(liveTime);
        
        CreatureActor.EnableAI();

        // Example: a summoner at level 5 with levelOffset 2 gives the creature statModLevel 3.
        CreatureActor.statModLevel = actor.StatLevel() - levelOffset;

        if (shareHome)
            CreatureActor.Home = new EDActorHome(actor.CurrentFloor(), actor.Home.region);

        CreatureActor.ShowCustomEffectVisual(CreatureActor.Game.effectHire); 

        CreatureActor.OwnedBy = actor;
        // This is subscribed once per summon, and Hook_CreatureDeath below unsubscribes it.
        actor.beforeDeath += Hook_SummonerDeath;
        CreatureActor.onDeath += Hook_CreatureDeath;
    }

    //Tracks whether the creature was killed / hire void before the summoner was killed
    public void Hook_CreatureDeath(object sender, EDActorDeathEvent e)
    {
        actor.beforeDeath -= Hook_SummonerDeath;
    }

    //If the summer died before the dismissal, it dismisses the creature itself
    public void Hook_SummonerDeath(object sender, EDActorDeathEvent e)
    {
        if(CreatureActor != null)
            CreatureActor.Death(ED_ACTOR_DEATH_SOURCES.Dismissal, null);
    }
}
