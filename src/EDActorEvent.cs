/*
 * The base event arguments for actor events: the actor the event is about and an optional source
 * actor, null when none is given.
 */
using System;

public class EDActorEvent : EventArgs {
    public EDActorBase Actor;
    public EDActorBase SourceActor;
    public EDActorEvent(EDActorBase A, EDActorBase S = null) {
        Actor = A;
        SourceActor = S;
    }
}
