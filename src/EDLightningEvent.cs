/*
 * Event data naming the lightning object that raised onConnect or onDone.
 */
using System;

public class EDLightningEvent : EventArgs {
    public EDLightningBase lightning;
    public EDLightningEvent(EDLightningBase L) {
        lightning = L;
    }
}
