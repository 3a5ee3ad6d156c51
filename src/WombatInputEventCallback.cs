/// <summary>
/// Callback handed to WombatInputEvent.ValidateCallback, taking the event alone.
/// </summary>
public delegate void WombatInputEventCallback(WombatInputEvent e);
