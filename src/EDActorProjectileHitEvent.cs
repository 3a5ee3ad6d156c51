/// <summary>
/// Projectile hit event; canceled and reflected start false, and the second actor is optional.
/// </summary>
public class EDActorProjectileHitEvent : EDActorEvent {
    public EDProjectileBase Projectile;
    public bool canceled;
    public bool reflected;
    public EDActorProjectileHitEvent(EDActorBase A, EDProjectileBase P, EDActorBase S = null) : base(A, S) {
        Projectile = P;
    }
}
