/// <summary>
/// Enumerations shared across the game for units, floors, effects, events, text and purchases.
/// Several start at 1 instead of 0, so the default value 0 names none of their members.
/// </summary>
public enum ED_UNIT_TYPES
{
	Hero,
	DungeonMaster,
	AttackerMelee,
	AttackerRange,
	Gatherer,
	Plunderer,
	Invader,
	Patrol,
	Trap,
	Boss
}

public enum ED_HERO_CLASSES
{
	None,
	Warrior,
	Sorceress,
	Rogue,
	RuneKnight
}

public enum ED_HERO_ROLES
{
	Tank,
	Flank,
	Range
}

public enum ED_HERO_TYPES
{
	Melee,
	Ranged,
	Hybrid
}

public enum ED_HERO_SPAWN_STATE
{
	Alive,
	Dead
}

public enum ED_GAME_DIFFICULTY
{
	Easy,
	Normal,
	Hard,
	Wicked
}

/// <summary>
/// TownAttack shares value 0 with Normal, so the two cannot be told apart once stored.
/// </summary>
public enum ED_GAME_MODE
{
	Normal,
	Survival,
	TownAttack = Normal
}

public enum ED_GAME_SPEED
{
	Normal,
	Double
}

public enum ED_GAMEOVER_REASON
{
	Defeat,
	Victory,
	Quit
}

/// <summary>
/// Each non-stone type here matches a bedrock config class and floor effect component.
/// </summary>
public enum ED_BEDROCK_TYPES
{
	NONE,
	Stone,
	GoldVein,
	IceCave,
	IronDeposit,
	LavaRock,
	OvergrownCave
}

public enum ED_FLOOR_TYPES
{
	Normal,
	Bedrock,
	Lair,
	Overworld
}

public enum ED_FLOOR_THEMES
{
	Default,
	Any
}

public enum ED_TOWN_FIRE_STAGE
{
	None,
	Medium,
	Full
}

public enum ED_ENVIRONMENT_TYPES
{
	Cold,
	Hot
}

public enum ED_GATHER_RESOURCE
{
	Mana,
	Gold,
	Health,
	ManaHealth
}

/// <summary>
/// Right is 1, the value EDGameEntity.Flip compares against; every other value flips the other way.
/// </summary>
public enum ED_DIRECTION
{
	Right = 1,
	Left,
	Up
}

public enum ED_UNIT_ANIMATIONS
{
	Idle = 1,
	Walk,
	Attack,
	Death,
	Panic,
	Stunned,
	Gather,
	Carry,
	Channel,
	Charge,
	ShieldBash,
	Special
}

/// <summary>
/// A trap shows Triggered while activated and goes back to Idle when its activation ends.
/// </summary>
public enum ED_UNIT_TRAP_ANIMATION
{
	Idle = 1,
	Triggered
}

public enum ED_SPELL_ANIMATION
{
	Cloud = 1,
	UnstableCloud
}

/// <summary>
/// The bedrock effects test this group: Heroes for the entry effects, Dungeon for armour and
/// healing.
/// </summary>
public enum ED_ACTOR_GROUPS
{
	Dungeon,
	Heroes,
	Both
}

public enum ED_ACTOR_DEATH_SOURCES
{
	Unknown,
	Actor,
	Spell,
	Invasion,
	Dismissal
}

public enum ED_DAMAGE_TYPE
{
	Unknown,
	Melee,
	Ranged,
	Magic
}

public enum ED_ATTACK_TYPES
{
	Melee,
	Range
}

public enum ED_STAT_TYPES
{
	Attack,
	Health,
	Speed,
	Range,
	Capacity,
	ImmunityStun,
	ImmunityFire,
	ImmunityFear
}

public enum ED_ACTOR_EFFECTS
{
	None,
	OnFire,
	Feared,
	Stun,
	DamageOverTimeBleed,
	DamageOverTimePoison,
	MindControl,
	StatModification,
	Grow,
	GainResource,
	Death,
	Stealth,
	Teleport,
	Knockback,
	Possessed,
	ModIncomingDamage,
	ModOutgoingDamage,
	Heal
}

public enum ED_ACTOR_EFFECT_TINTS
{
	Damage,
	Heal,
	Frozen
}

public enum ED_ACTION_TEXT
{
	Damage,
	DamageCrit,
	Heal,
	Gold,
	Mana,
	Crystal,
	Info,
	TownDamage,
	EffectPositive,
	EffectNegative,
	AbilityUse
}

public enum ED_SPACE
{
	Local
}

public enum ED_CHANCE
{
	Always,
	Often,
	Sometimes,
	Rarely,
	Never
}

public enum ED_PROC_TARGETS
{
	Self = 1
}

public enum ED_CHAT_BUBBLE
{
	Big,
	Small,
	Tiny
}

public enum ED_EVENT_TRIGGER_SCOPE
{
	SameFloor = 1,
	AnyFloorOfTheme
}

/// <summary>
/// Targeted abilities act on Self, Friends and Enemies; EventTarget finds no targets there.
/// </summary>
public enum ED_EFFECT_TARGETS
{
	Self,
	Friends,
	Enemies,
	EventTarget
}

public enum ED_TRAVEL_DIRECTIONS
{
	Any,
	Invasion,
	Delivery
}

public enum ED_CONTACT_TARGETS
{
	Owner = 1
}

public enum ED_ACTOR_TARGETS
{
	Enemy,
	Friend,
	Owner,
	OwnerTarget,
	OffensiveTarget
}

/// <summary>
/// This enumeration has no members.
/// </summary>
public enum ED_ASSIST_RULES
{
}

public enum ED_REWARD_TYPES
{
	Gold,
	ChaosOrb
}

public enum EDIAP_CALLBACK_CODE
{
	OK,
	Error,
	ErrorAlreadyPurchased
}
