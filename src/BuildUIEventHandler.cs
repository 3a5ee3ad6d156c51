/// <summary>
/// Signature for listeners to a WombatUIBuildEvent, given the sender and the event.
/// </summary>
public delegate void BuildUIEventHandler(object sender, WombatUIBuildEvent e);
