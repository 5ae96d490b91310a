using UnityEngine;
using Xunit;

public class LevelTests : GameTest {

	[Fact]
	public void startRunFillsTrackThenMovesAtStartSpeedAndScores () {
		MovePlayer ship = play(CrossLevelVariables.gameMode.story, DifficultyManager.DifficultyLevel.medium);
		Assert.True(Host.RunUntil(() => ship.isMoving, 5));
		Assert.True(GenerateCubes.TheInstance.totRows >= GenerateCubes.TheInstance.rowsAhead);
		Assert.Equal(10, ship.Speed);
		Host.Run(0.5f);
		Assert.True(UpdateScore.TheInstance.currentScore > 0);
	}
}
