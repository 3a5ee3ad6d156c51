/// <summary>
/// Handler signature for input events: the sender and the WombatInputEvent.
/// </summary>
public delegate void WombatInputEventHandler(object sender, WombatInputEvent e);
