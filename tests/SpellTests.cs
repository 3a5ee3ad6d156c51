using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class SpellTests
{
	ITestOutputHelper o;
	public SpellTests(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void Explore()
	{
		EDGame game = GameScene.Start(1f);
		GameScene.Tap("Main Camera/UI/instructions/button-ok");
		for (int t = 0; t < 12; t++) { PlayerLoop.Run(10f); o.WriteLine(Time.time + " killed " + game.statHeroesKilled + " gold " + game.statGold + " level " + game.PlayerLevel() + " DM " + game.DungeonMasterUnit().StatHealth()); }
		foreach (System.Exception e in PlayerLoop.Errors) o.WriteLine(e.ToString());
	}
}
