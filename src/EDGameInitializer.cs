/*
 * Component that holds difficulty and game mode as plain integers, both zero by default.
 */
using UnityEngine;

public class EDGameInitializer : MonoBehaviour {
    public int difficulty = 0;
    public int gameMode = 0;
}
