/// <summary>
/// Heal event that holds only the two actors passed to the base.
/// </summary>
public class EDActorHealEvent : EDActorEvent {
    public EDActorHealEvent(EDActorBase A, EDActorBase S) : base(A, S) {
    }
}
