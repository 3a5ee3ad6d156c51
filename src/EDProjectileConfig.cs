/*
 * Inspector settings for a projectile a spell fires: prefab, spawn offset, speed, damage scale,
 * hit count and launch delay.
 */
using UnityEngine;

[System.Serializable]
public class EDProjectileConfig {
    public GameObject projectile;
    public Vector2 offset;
    public bool shakeOnFire = false;
    public bool piercing = false;
    public float speed = 1f;
    public float damageMod = 1f;
    public int strikeThrough = 1;
    public float delay = .2f;
}
