/// <summary>
/// Signature for handlers of lightning events: the sender and an EDLightningEvent.
/// </summary>
public delegate void EDLightningEventHandler(object sender, EDLightningEvent e);
