/// <summary>
/// Actor event that carries two floors; the second actor S is optional.
/// </summary>
public class EDActorMobileEvent : EDActorEvent {
    public EDFloor Floor;
    public EDFloor OtherFloor;
    public EDActorMobileEvent(EDActorBase A, EDFloor F, EDFloor O, EDActorBase S = null) : base(A, S) {
        Floor = F;
        OtherFloor = O;
    }
}
