/*
 * Builds small boards with Harness.Custom and plays them with Harness.Drag, so every move goes
 * through the same input path as a player's swipe. The checks cover pieces by cell, the turn
 * counter, score, loss state, the panels and the sound lines. Most boards use a best of 9, so the
 * turn limit never ends a test early. A `!` on a piece is Unity's null-or-destroyed test, true for
 * an emptied cell. The undo tests wait two seconds after the click before checking.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The board's rules, seen through real drags in the Sliders scene.
/// </summary>
public class PlayTests
{
	static GameManager Manager { get { return GameManager.Instance; } }

	[Fact]
	public void ABallRollsUntilATreeAnEdgeTileOrTheBoardEdgeAndTheTurnIsCounted()
	{
		// Rows bottom first. Right from (0,0) stops at (0,1), before the tree. Up from (0,1) stops
		// at (1,1), below the edge tile at (2,1). Left from (1,1) stops at (1,0), the board edge.
		Harness.Custom("G:r G G:t|G G G|G E G|G G R", 9);
		Harness.Drag(0, 0, MoveDirection.Right);
		Assert.True(Harness.Piece(0, 1) is GamePiece_Balls);
		Assert.True(Harness.Shows("Turn: 1 of 9"));
		Harness.Drag(0, 1, MoveDirection.Up);
		Assert.True(Harness.Piece(1, 1) is GamePiece_Balls);
		Harness.Drag(1, 1, MoveDirection.Left);
		Assert.True(Harness.Piece(1, 0) is GamePiece_Balls);
		Assert.True(Harness.Shows("Turn: 3 of 9"));
	}

	[Fact]
	public void AStoneRollsOnWhenHitAfterARunUpAndBlocksWithout()
	{
		// The blue ball at (1,0) is flush against the stone at (1,1), so nothing moves and no turn
		// counts. The red ball rolls one cell to (0,1) and strikes the stone, which rolls on to
		// (0,4), stopping before the edge tile at (0,5).
		Harness.Custom("G:r G G:s G G E|G:b G:s G G G E|G G G G G R|G G G G G B", 9);
		Harness.Drag(1, 0, MoveDirection.Right);
		Assert.True(Harness.Piece(1, 0) is GamePiece_Balls);
		Assert.Equal(0, Manager.turns);
		Harness.Drag(0, 0, MoveDirection.Right);
		Assert.True(Harness.Piece(0, 1) is GamePiece_Balls);
		Assert.True(!Harness.Piece(0, 2));
		Assert.True(Harness.Piece(0, 4) is GamePiece_RollingStone);
		Assert.Equal(1, Manager.turns);
	}

	[Fact]
	public void ABreakableBlockBreaksAndFades()
	{
		Harness.Custom("G:r G G:d G|G G G R", 9);
		GamePiece block = Harness.Piece(0, 2);
		// The ball stops at (0,1). The block is taken off its tile and hidden.
		Harness.Drag(0, 0, MoveDirection.Right, 3f);
		Assert.True(Harness.Piece(0, 1) is GamePiece_Balls);
		Assert.True(!block.Tile);
		Assert.False(block.renderer.enabled);
	}

	[Fact]
	public void AMushroomEatsItsOwnColourAndScores()
	{
		// The red ball is eaten by the red mushroom for a score of 1. The blue ball is still left,
		// so there is no loss and the level goes on.
		Harness.Custom("G:r G R|G:b G B", 9);
		GamePiece ball = Harness.Piece(0, 0);
		Harness.Drag(0, 0, MoveDirection.Right, 3f);
		Assert.Equal(1, Harness.Board.Score);
		Assert.False(Harness.Board.IsPlayerLoss);
		Assert.True(!ball.Tile);
		Assert.False(ball.IsUsableByPlayer);
		Assert.False(ball.renderer.enabled);
	}

	[Fact]
	public void AWrongMushroomKillsTheBallAndShowsTheLossPanel()
	{
		// Red ball into the blue mushroom: a loss.
		Harness.Custom("G:r G B|G:b G R", 9);
		Harness.Drag(0, 0, MoveDirection.Right, 4f);
		Assert.True(Harness.Board.IsPlayerLoss);
		Assert.True(Harness.Shows("lose panel"));
		Assert.Contains("sound Game_Fail", Harness.Out.ToString());
	}

	[Fact]
	public void APitBurnsTheBall()
	{
		Harness.Custom("G:r G P|G G R", 9);
		Harness.Drag(0, 0, MoveDirection.Right, 4f);
		Assert.True(Harness.Board.IsPlayerLoss);
		Assert.Contains("sound Move_LavaBurn", Harness.Out.ToString());
	}

	[Fact]
	public void UndoPutsAPushedStoneAndItsBallBack()
	{
		// Undo puts both pieces back, empties (0,4) and returns the turn count to 0.
		Harness.Custom("G:r G G:s G G E|G G G G G R", 9);
		Harness.Drag(0, 0, MoveDirection.Right);
		Harness.Click("undo", 2f);
		Assert.True(Harness.Piece(0, 0) is GamePiece_Balls);
		Assert.True(Harness.Piece(0, 2) is GamePiece_RollingStone);
		Assert.True(!Harness.Piece(0, 4));
		Assert.Equal(0, Manager.turns);
	}

	[Fact]
	public void UndoStandsABrokenBlockAgain()
	{
		Harness.Custom("G:r G G:d G|G G G R", 9);
		GamePiece block = Harness.Piece(0, 2);
		Harness.Drag(0, 0, MoveDirection.Right, 3f);
		Harness.Click("undo", 2f);
		// Reference equality shows the same block object is put back, not a new one.
		Assert.True(Harness.Piece(0, 2) == block);
		Assert.True(block.renderer.enabled);
		Assert.True(Harness.Piece(0, 0) is GamePiece_Balls);
	}

	[Fact]
	public void UndoBringsAnEatenBallBackAndItCanBeMovedAgain()
	{
		// After the undo, the score is 0 and the ball usable again. The same move then scores 1
		// again.
		Harness.Custom("G:r G R|G:b G B", 9);
		Harness.Drag(0, 0, MoveDirection.Right, 3f);
		Harness.Click("undo", 2f);
		Assert.Equal(0, Harness.Board.Score);
		Assert.True(Harness.Piece(0, 0).IsUsableByPlayer);
		Harness.Drag(0, 0, MoveDirection.Right, 3f);
		Assert.Equal(1, Harness.Board.Score);
	}

	[Fact]
	public void UndoOnTheLossPanelClearsTheLoss()
	{
		Harness.Custom("G:r G B|G:b G R", 9);
		Harness.Drag(0, 0, MoveDirection.Right, 4f);
		Harness.Click("undo", 2f);
		Assert.False(Harness.Board.IsPlayerLoss);
		Assert.False(Harness.Shows("lose panel"));
		Assert.True(Harness.Piece(0, 0) is GamePiece_Balls);
	}
}
