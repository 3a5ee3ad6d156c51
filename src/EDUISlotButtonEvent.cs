/*
 * Event arguments carrying the EDUISlotButton that the event concerns.
 */
using UnityEngine;
using System;

public class EDUISlotButtonEvent : EventArgs {
	public EDUISlotButton Button;

	public EDUISlotButtonEvent(EDUISlotButton button) {
		Button = button;
	}
}
