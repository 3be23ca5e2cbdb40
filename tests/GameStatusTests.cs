/*
 * Drives GameStatus through Engine frames and checks its static totals, its view choice, whether
 * it survives level loads, and the projector cap.
 */
using UnityEngine;
using Xunit;

public class GameStatusTests : Scene
{
	readonly GameStatus status;

	/// <summary>
	/// Runs after Scene's constructor has emptied the scene, so this is the only object.
	/// </summary>
	public GameStatusTests() => status = new GameObject("Game Status").AddComponent<GameStatus>();

	[Fact]
	public void StartOnTheMenuSetsTheViewClearsTotalsAndOutlivesLoadsUntilReset()
	{
		status.gameType = GameType.ThirdPersonShooter;
		Application.loadedLevelName = "StartMenu";
		GameStatus.totalScore = 5;
		GameObject other = new GameObject("Other");
		Engine.Frame();
		Assert.True(GameStatus.thirdPerson);
		Assert.Equal(0, GameStatus.totalScore);
		// The load happens at the end of the next frame, which removes Other and keeps the status
		// object.
		Application.LoadLevel(1);
		Engine.Frame();
		Assert.True(status && !other);
		status.ResetGame();
		Engine.Frame();
		Assert.False(status);
	}

	[Fact]
	public void FirstPersonOnALaterLevelKeepsTotals()
	{
		Application.loadedLevelName = "Level01";
		GameStatus.thirdPerson = true;
		GameStatus.totalScore = 5;
		Engine.Frame();
		Assert.False(GameStatus.thirdPerson);
		Assert.Equal(5, GameStatus.totalScore);
	}

	[Fact]
	public void ScoreFollowsItsFormulaAndEachCallAddsTheLevelToTheTotals()
	{
		Frames(10);
		GameStatus.enemiesKilled = 3;
		status.ResetScore();
		GameStatus.enemiesOnLevel = 12;
		GameStatus.enemiesKilled = 10;
		GameStatus.playerDeaths = 1;
		// 2500 frames of 0.02 s give levelTime 50; the 10 frames before ResetScore don't count.
		Frames(2500);
		status.GetScore();
		status.GetScore();
		Assert.Equal(2, GameStatus.enemiesLeftAlive);
		Assert.Equal(50, GameStatus.levelTime, 3);
		Assert.Equal(1798000, GameStatus.levelScore);
		// Each of the two GetScore calls adds the 10 kills, giving 20.
		Assert.Equal(20, GameStatus.totalEnemiesKilled);
		status.ResetTotalScore();
		Assert.Equal(0, GameStatus.totalEnemiesKilled + GameStatus.totalScore);
	}

	[Fact]
	public void ProjectorsAreDisallowedOnceTheCountReachesTheCap()
	{
		// A count of 4 leaves projectors allowed, and 5 disallows them.
		GameStatus.projectors = 4;
		Engine.Frame();
		Assert.True(GameStatus.projectorsAllowed);
		GameStatus.projectors = 5;
		Engine.Frame();
		Assert.False(GameStatus.projectorsAllowed);
	}
}
