/*
 * Serializable holder for one array of room GameObjects, used as an element of
 * EDFloorRoomTemplate's templates.
 */
using UnityEngine;

[System.Serializable]
public class EDFTRConfig {
    public GameObject[] room;
}
