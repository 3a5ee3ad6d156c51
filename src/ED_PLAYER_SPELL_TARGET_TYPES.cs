/// <summary>
/// Three target kinds, Floor, FloorProjectile and Actor, valued 0 to 2.
/// </summary>
public enum ED_PLAYER_SPELL_TARGET_TYPES {
	Floor,
	FloorProjectile,
	Actor
}
