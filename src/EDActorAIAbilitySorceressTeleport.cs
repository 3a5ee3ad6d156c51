/*
 * Channeled teleport that moves the hero from region 1 of the overworld to the floor of the hero
 * FindHeroFurtherDown returns. The hero is placed one unit right of the manager's left edge. Ready
 * also requires the base readiness.
 */
using UnityEngine;

public class EDActorAIAbilitySorceressTeleport : EDActorAIChanneledAbility
{
    void Start()
    {
        Init();
    }

    void Update()
    {
        Progress();
    }

    public override void Execute()
    {
        EDActorHero hero = (EDActorHero)actor;
        // The search runs again at execution, after the channel; a null result skips the move.
        EDActorHero candiate = hero.FindHeroFurtherDown();
        if(candiate != null)
        {
            DisplayExternalVisualAtLocation(hero.transform.localPosition);
            hero.MoveToFloor(candiate.CurrentFloor());
            hero.Move(hero.manager.left + 1, .1f, -2f);
        }
    }

    public override bool Ready()
    {
        if (!base.Ready())
            return false;

        EDActorHero hero = (EDActorHero)actor;
        return hero.CurrentFloor() == hero.Game.Overworld && hero.CurrentRegion() == 1 && hero.FindHeroFurtherDown() != null;
    }
}
