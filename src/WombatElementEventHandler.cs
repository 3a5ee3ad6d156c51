/// <summary>
/// Signature of handlers that receive a WombatElementEvent from a sender.
/// </summary>
public delegate void WombatElementEventHandler(object sender, WombatElementEvent e);
