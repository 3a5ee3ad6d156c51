/*
 * On each Progress call, clears the stealth flag of every stealthed enemy within detectRange.
 * Ready is always false.
 */
using UnityEngine;

public class EDActorAIDetectStealth : EDActorAI {
    public float detectRange = 3.0f;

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

        foreach (EDActorBase e in actor.GetEnemiesInRange(detectRange, x => x.IsStealthed(), false))
        {
            if (e.IsStealthed())
            {
                Debug.Log("Detecting stealth " + e);
                // Setting state_stealthed to 0 is how this ability ends the enemy's stealth.
                e.state_stealthed = 0;
            }
        }

        return true;
    }

    public override bool Ready()
    {
        return false;
    }
}
