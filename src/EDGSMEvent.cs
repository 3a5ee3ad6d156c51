/*
 * Event arguments that carry an EDGameServicesManager reference to handlers.
 */
using UnityEngine;

public class EDGSMEvent : System.EventArgs {
    public EDGameServicesManager manager;
}
