/// <summary>
/// Signature for handlers of game events: the sender and an EDGameEvent.
/// </summary>
public delegate void EDGameEventHandler(object sender, EDGameEvent e);
