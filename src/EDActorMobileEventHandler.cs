/// <summary>
/// Signature for listeners to an EDActorMobileEvent, given the sender and the event.
/// </summary>
public delegate void EDActorMobileEventHandler(object sender, EDActorMobileEvent e);
