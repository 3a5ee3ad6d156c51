/// <summary>
/// Signature for handlers of resource events: the sender and an EDGameResourceEvent.
/// </summary>
public delegate void EDGameResourceEventHandler(object sender, EDGameResourceEvent e);
