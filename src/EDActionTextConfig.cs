/*
 * Serializable pair of an action-text kind and the string to show for it.
 */
using UnityEngine;
[System.Serializable]
public class EDActionTextConfig {
    public ED_ACTION_TEXT type;
    public string text;
}
