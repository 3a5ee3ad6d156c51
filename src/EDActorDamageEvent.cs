/// <summary>
/// Damage event: the constructor sets source, amount and type and passes A and S to the base, while
/// canceled starts false.
/// </summary>
public class EDActorDamageEvent : EDActorEvent {
    public ED_ACTOR_DEATH_SOURCES Source;
    public float damage;
    public ED_DAMAGE_TYPE damageType;
    public bool canceled;
    public EDActorDamageEvent(EDActorBase A, ED_ACTOR_DEATH_SOURCES s, float d, EDActorBase S, ED_DAMAGE_TYPE t) : base(A, S) {
        Source = s;
        damage = d;
        damageType = t;
    }
}
