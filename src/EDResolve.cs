/// <summary>
/// Static lookups that turn game enums and numbers into text or tuning values. GetLeaderBoardId
/// joins a mode key with the difficulty number: Survival at difficulty 2 gives survival.2, and an
/// unmatched mode gives .2. HeroDifficultyMod returns 0.5 for Easy, 0.75 for Normal and 1 for
/// anything else. Both chance resolvers share one table, with Never at -1 and unmatched values at
/// 0.3. ResolveTrapMemoryDifficulty buckets a modifier by upper bounds, so 0.25 reads as quickly
/// and exactly 0 as never. The int overloads cast to the enum first.
/// </summary>
public static class EDResolve
{
	public static int VERSION = 1;

	public static string GetLeaderBoardId(int mode, int difficulty)
	{
		string modeID = string.Empty;
		switch (mode)
		{
		case (int)ED_GAME_MODE.Survival:
			modeID = "survival";
			break;
		case (int)ED_GAME_MODE.TownAttack:
			modeID = "town-attack";
			break;
		}

		return modeID + "." + difficulty.ToString();

	}

	public static float HeroDifficultyMod(ED_GAME_DIFFICULTY diff)
	{
		switch (diff)
		{
		case ED_GAME_DIFFICULTY.Easy:
			return 0.5f;
		case ED_GAME_DIFFICULTY.Normal:
			return 0.75f;
		default:
			return 1f;
		}
	}

	public static string ResolveGameMode(int mode)
	{
		return ResolveGameMode ((ED_GAME_MODE)mode);
	}

	public static string ResolveGameMode(ED_GAME_MODE mode)
	{
		switch (mode)
		{
		case ED_GAME_MODE.Survival:
			return "Survival";
		case ED_GAME_MODE.TownAttack:
			return "Town Attack";
		default:
			return "Unknown";
		}
	}

	public static float ResolveGenericChance(ED_CHANCE chance)
	{
		switch (chance)
		{
		case ED_CHANCE.Always:
			return 1f;
		case ED_CHANCE.Never:
			return -1f;
		case ED_CHANCE.Often:
			return 0.5f;
		case ED_CHANCE.Rarely:
			return 0.1f;
		case ED_CHANCE.Sometimes:
			return 0.3f;
		default:
			return 0.3f;
		}
	}

	public static float ResolveChatChance(ED_CHANCE chance)
	{
		switch (chance)
		{
		case ED_CHANCE.Always:
			return 1f;
		case ED_CHANCE.Never:
			return -1f;
		case ED_CHANCE.Often:
			return 0.5f;
		case ED_CHANCE.Rarely:
			return 0.1f;
		case ED_CHANCE.Sometimes:
			return 0.3f;
		default:
			return 0.3f;
		}
	}

	public static string ResolveTrapMemoryDifficulty(float mod)
	{
		if (mod == 0f)
		{
			return "Heroes will NEVER remember this trap";
		}
		else if (mod <= 0.1f)
		{
			return "Heroes remember this trap very slowly";
		}
		else if (mod <= 0.2f)
		{
			return "Heroes remember this trap slowly";
		}
		else if (mod <= 0.3f)
		{
			return "Heroes remember this trap quickly";
		}
		else
		{
			return "Heroes remember this trap very quickly";
		}
	}

	public static string ResolveHeroType(ED_HERO_TYPES t)
	{
		switch (t)
		{
		case ED_HERO_TYPES.Hybrid:
			return "Hybrid";
		case ED_HERO_TYPES.Melee:
			return "Melee";
		case ED_HERO_TYPES.Ranged:
			return "Ranged";
		default:
			return "Unknown";
		}
	}

	public static string ResolveDifficulty(int difficulty)
	{
		return ResolveDifficulty((ED_GAME_DIFFICULTY)difficulty);
	}

	public static string ResolveDifficulty(ED_GAME_DIFFICULTY difficulty)
	{
		switch (difficulty)
		{
		case ED_GAME_DIFFICULTY.Easy:
			return "Easy";
		case ED_GAME_DIFFICULTY.Hard:
			return "Hard";
		case ED_GAME_DIFFICULTY.Normal:
			return "Normal";
		case ED_GAME_DIFFICULTY.Wicked:
			return "Wicked";
		default:
			return "Unknown";
		}
	}
}
