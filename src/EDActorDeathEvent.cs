/// <summary>
/// Death event carrying its source; the constructor leaves forceGib false.
/// </summary>
public class EDActorDeathEvent : EDActorEvent {
    public ED_ACTOR_DEATH_SOURCES Source;
    public bool forceGib;
    public EDActorDeathEvent(EDActorBase A, ED_ACTOR_DEATH_SOURCES s, EDActorBase S) : base(A, S) {
        Source = s;
    }
}
