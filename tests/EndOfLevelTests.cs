/*
 * Plays boards to their end and checks three things: which panel appears, what lands in P31Prefs
 * and the analytics output, and where the end and in-play buttons lead. Harness.Custom's second
 * argument is the stored best turn count. With the same board played against different bests, one
 * setup covers the perfect, pass and lose outcomes. The longer wait on the last drag lets the end
 * panel appear before the asserts.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The end of level panels, their buttons, and the buttons while playing.
/// </summary>
public class EndOfLevelTests
{
	[Fact]
	public void EatingTheLastBallWithinTheBestTurnsWinsPerfectUnlocksAndShowsInTheGrid()
	{
		// One row: red ball, grass, red mushroom. One drag right eats the ball in 1 turn, equal to
		// the best of 1.
		Harness.Custom("G:r G R", 1);
		Harness.Drag(0, 0, MoveDirection.Right, 4f);
		Assert.True(Harness.Shows("win panel"));
		Assert.True(Harness.Shows("next"));
		// Winning level 0 of bundle 1 raises its unlock count to 2.
		Assert.Equal(2, P31Prefs.getInt("LevelsUnlocked1"));
		Assert.Contains("analytics: Level Tracking {Level=B1 L0, Result=Perfect, Moves=1", Harness.Out.ToString());
		Harness.Click("menu", 1f);
		Assert.Equal("BundleSelect", Application.loadedLevelName);
		Assert.True(Harness.Shows("level perfect"));
	}

	[Fact]
	public void OneTurnOverTheBestPasses()
	{
		// The ball needs Up then Right, 2 turns against a best of 1. That passes without setting
		// the Perfect flag.
		Harness.Custom("G:r G:t|G R", 1);
		Harness.Drag(0, 0, MoveDirection.Up);
		Harness.Drag(1, 0, MoveDirection.Right, 4f);
		Assert.True(Harness.Shows("pass panel"));
		Assert.False(P31Prefs.getBool("B1 L0 Perfect"));
	}

	[Fact]
	public void TwoTurnsOverTheBestLoseOnTheTurnLimit()
	{
		// A best of 2 played in 4 turns is 2 over, which ends in a loss on the turn limit.
		Harness.Custom("G:r G:t|G R", 2);
		Harness.Drag(0, 0, MoveDirection.Up);
		Harness.Drag(1, 0, MoveDirection.Down);
		Harness.Drag(0, 0, MoveDirection.Up);
		Harness.Drag(1, 0, MoveDirection.Right, 4f);
		Assert.True(Harness.Board.IsPlayerLossDueToTurnLimit);
		Assert.True(Harness.Shows("lose panel"));
		Assert.True(Harness.Shows("too many turns"));
	}

	[Fact]
	public void NextAfterTheLastLevelOfABundleOpensTheNextBundle()
	{
		// Custom puts a single level in bundle 1, so Next runs past its end into bundle 2's grid.
		Harness.Custom("G:r G R", 1);
		Harness.Drag(0, 0, MoveDirection.Right, 4f);
		Harness.Click("next", 1f);
		Assert.Equal("BundleSelect", Application.loadedLevelName);
		Assert.Equal(2, GameVariables.bundle);
		Assert.True(Harness.Shows("level"));
	}

	[Fact]
	public void FollowingTheShippedSolutionWinsAndNextOpensTheFollowingLevel()
	{
		Harness.Level(0, 0);
		// Fills board.solution from the shipped solution line. Each step is then replayed as a
		// drag from its start cell.
		Harness.Board.LoadSolution();
		foreach (GameBoard.Solution step in Harness.Board.solution)
			Harness.Drag(step.position.Row, step.position.Column, step.direction, 3f);
		Harness.Run("wait 2");
		Assert.True(Harness.Shows("win panel"));
		Harness.Click("next", 1f);
		Assert.Equal(1, GameVariables.level);
		Assert.Equal("Sliders", Application.loadedLevelName);
		// The label counts from 1, so level index 1 shows "Level: 2".
		Assert.True(Harness.Shows("Level: 2"));
	}

	[Fact]
	public void ResetRestartsTheLevelAndMenuOpensTheLevelGrid()
	{
		// A best of 9 keeps one move from ending the level, so the buttons are checked mid-play.
		Harness.Custom("G:r G G:t|G G R", 9);
		Harness.Drag(0, 0, MoveDirection.Right);
		Harness.Click("reset", 1f);
		Assert.Equal(0, GameManager.Instance.turns);
		Assert.True(Harness.Piece(0, 0) is GamePiece_Balls);
		Harness.Click("menu", 1f);
		Assert.Equal("BundleSelect", Application.loadedLevelName);
		Assert.True(Harness.Shows("level"));
	}
}
