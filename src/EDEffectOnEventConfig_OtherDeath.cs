/*
 * Serializable config holding a scope, floor theme and actor group for other-death triggers.
 */
using UnityEngine;


[System.Serializable]
public class EDEffectOnEventConfig_OtherDeath {

    public ED_EVENT_TRIGGER_SCOPE scope;
    public ED_FLOOR_THEMES floorTheme;
    public ED_ACTOR_GROUPS group;

}
