/// <summary>
/// Signature of handlers that receive a WombatUIFocusEvent from a sender.
/// </summary>
public delegate void FocusElementEventHandler(object sender, WombatUIFocusEvent e);
