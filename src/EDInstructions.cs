/*
 * Maps a game mode to its instruction text. Only Survival and Town Attack have text, and any other
 * mode returns Unknown.
 */
using UnityEngine;

public static class EDInstructions {

	public static string GameMode(ED_GAME_MODE mode)
	{
		switch (mode)
		{
		case ED_GAME_MODE.Survival:
			return "Construct dungeon floors and hire creatures to defend your lair from the attacking heroes. How long can you survive?";
		case ED_GAME_MODE.TownAttack:
			return "Construct dungeon floors and hire creatures to defend your lair from the attacking heroes. Hire Invading creatures to damage the town in order to win the game!";
		default:
			return "Unknown";
		}
	}
}
