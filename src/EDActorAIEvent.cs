/// <summary>
/// Actor event that carries an AI and a started flag, both set by the constructor.
/// </summary>
public class EDActorAIEvent : EDActorEvent {
    public EDActorAI ai;
    public bool started;
    public EDActorAIEvent(EDActorBase A, EDActorAI a, bool s) : base(A) {
        ai = a;
        started = s;
    }
}
