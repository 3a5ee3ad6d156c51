/// <summary>
/// Stat event naming the stat; the constructor leaves value at 0.
/// </summary>
public class EDActorStatEvent : EDActorEvent {
    public ED_STAT_TYPES stat;
    public float value;
    public EDActorStatEvent(EDActorBase A, ED_STAT_TYPES s) : base(A) {
        stat = s;
    }
}
