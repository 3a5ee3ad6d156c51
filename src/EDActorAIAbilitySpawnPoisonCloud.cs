/*
 * Rolls a percentage chance each time the actor enters a floor region on delivery or invasion.
 * When the roll succeeds, Ready passes and Progress spawns a poison cloud actor at that region's
 * spawn point, gives it the actor's level and enables its AI. The cloud is destroyed after
 * duration seconds. The trigger is cleared after each spawn, so one region entry yields at most
 * one cloud.
 */
using UnityEngine;

public class EDActorAIAbilitySpawnPoisonCloud : EDActorAI {

    public GameObject poisonCloudActor;
    public int chance = 10;
    private bool spawnTrigger;

    private EDActorBase PoisonCloud;

    void Awake()
    {
        Init();
    }

	void Update () {
        Progress();
	}

    public void Init()
    {
        base.Init();
        actor.onDeliveryEnterFloorRegion += Hook_EnterRegion;
        actor.onInvasionEnterFloorRegion += Hook_EnterRegion;
    }

    public void Hook_EnterRegion(object Sender, EDActorMobileEvent e)
    {
        // Int Random.Range excludes the upper bound, so the roll is 1 to 99. With chance 10, 10 of
        // those 99 outcomes arm the spawn. Each entry overwrites an earlier unused trigger.
        spawnTrigger = Random.Range(1, 100) <= chance;
    }

    public override bool Ready()
    {
        return spawnTrigger;
    }

    public override bool Progress()
    {
        if (!base.Progress())
            return false;

        if(phase == 0)
        {
            PoisonCloud = (Instantiate(poisonCloudActor) as GameObject).GetComponent<EDActorBase>();
            PoisonCloud.MoveToFloor(actor.CurrentFloor());
            PoisonCloud.Move(PoisonCloud.CurrentFloor().GetRegionSpawnPoint(actor.CurrentRegion()), .1f, -2f);

            //transfer level modifier to posion cloud
            PoisonCloud.statModLevel = actor.StatLevel();

            PoisonCloud.EnableAI();

            // The delayed Destroy removes the cloud's GameObject after duration seconds, whatever
            // the cloud is doing then.
            Destroy(PoisonCloud.gameObject, duration);

            spawnTrigger = false;
            Activate();
            EndAndSetCoolDown();
        }

        return true;
    }
}
