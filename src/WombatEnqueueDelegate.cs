/// <summary>
/// Signature of callbacks that are given only the sender object.
/// </summary>
public delegate void WombatEnqueueDelegate(object sender);
