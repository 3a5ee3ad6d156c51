/// <summary>
/// Signature for handlers of spell activation events: the sender and an EDPlayerSpellEvent.
/// </summary>
public delegate void EDPlayerSpellEventHandler(object sender, EDPlayerSpellEvent e);
