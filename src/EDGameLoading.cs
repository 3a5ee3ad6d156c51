/*
 * A component that holds a save slot number, which defaults to 0.
 */
using UnityEngine;

public class EDGameLoading : MonoBehaviour {

    public int saveGame = 0;
}
