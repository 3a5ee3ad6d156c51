/// <summary>
/// Signature for listeners to an EDFloorEvent, given the sender and the event.
/// </summary>
public delegate void EDFloorEventHandler(object sender, EDFloorEvent e);
