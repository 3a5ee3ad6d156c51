/*
 * Component that exposes an inspector-editable array of EDFTRConfig room sets.
 */
using UnityEngine;
public class EDFloorRoomTemplate : MonoBehaviour {
    public EDFTRConfig[] templates;

}
