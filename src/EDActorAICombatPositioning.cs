using UnityEngine;
using System.Collections;

public class EDActorAICombatPositioning : EDActorAI {
    
    private void Awake()
    {
        Init();
    }

    private void Update()
    {
        Progress();
    }
    
    public override bool Progress()
    {
        if (!base.Progress())
            return false;

        //Reposition Actor (Not Every Queue)

        //Pseudo Move to Middle 

        actor.SetVisual(ED_UNIT_ANIMATIONS.Walk);

        float dir = 0;
        if (actor.X() <= 0)
            dir = .1f;
        else
            dir = -.1f;

        actor.MoveRelative(actor.MovementSpeed(7) * dir, 0, 0);

        return true;
    }

    public override bool Ready()
    {
        //Has positioned itself
        //check if actor is moving
        return (actor.offensiveTarget != null && !actor.offensiveTarget.MovedRecently(0.1f) && actor.GetActorDistanceXCenter(actor.offensiveTarget) < 0.5f);
    }
}
