/*
 * A serializable chat line pairing a text with how often it is said.
 */
using UnityEngine;

[System.Serializable]
public class EDActorAIChatBehaviourLine {
    public string text;
    public ED_CHANCE chance;
}
