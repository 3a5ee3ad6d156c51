/*
 * Event argument types: a base that carries the game, and a subclass that adds a resource kind and
 * a float amount.
 */
using UnityEngine;
using System;

public class EDGameEvent : EventArgs {
    public EDGame Game;
    public EDGameEvent(EDGame G) {
        Game = G;
    }
}

public class EDGameResourceEvent : EDGameEvent {
    public ED_GATHER_RESOURCE type;
    public float amount;
    public EDGameResourceEvent(EDGame G, ED_GATHER_RESOURCE r, float a) : base(G) {
        type = r;
        amount = a;
    }
}
