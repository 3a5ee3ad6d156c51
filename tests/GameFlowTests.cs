using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GameFlowTests
{
	[Fact]
	public void TheGameSceneStartsANewGameWithTownBedrockAndLair()
	{
		EDGame game = GameScene.Start(3f);
		List<EDFloor> floors = game.GetFloors();
		Assert.Equal(ED_FLOOR_TYPES.Overworld, floors[0].floorType);
		Assert.Equal(ED_FLOOR_TYPES.Bedrock, floors[1].floorType);
		Assert.Equal(ED_FLOOR_TYPES.Lair, floors[2].floorType);
		Assert.NotNull(game.DungeonMasterUnit());
		Assert.Empty(PlayerLoop.Errors);
	}
}
