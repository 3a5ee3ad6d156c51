/*
 * Serializable cost made of two integer amounts, gold and crystals.
 */
using UnityEngine;

[System.Serializable]
public class EDCostConfig {
    public int gold;
    public int crystals;
}
