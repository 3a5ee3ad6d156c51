/// <summary>
/// Signature of handlers that receive an EDUISlotButtonEvent from a sender.
/// </summary>
public delegate void EDUISlotButtonSelectEventHandler(object sender, EDUISlotButtonEvent e);
