/// <summary>
/// Signature for listeners to an EDGSMEvent, given the sender and the event.
/// </summary>
public delegate void EDGSMEventHandler(object sender, EDGSMEvent e);
