/*
 * Drives the level editor, starting each test in edit mode on a fresh temporary copy of the data.
 * Results are checked in two places: the live game state in GameBoard, GameVariables and
 * GUI.controls, and the level and solution text files on disk. Levels and Solutions re-read their
 * file on every call, so each assertion sees what the last click wrote. ClickTile needs a loaded
 * board, since it asks the board for the tile's screen point. The counts after Save, Delete and
 * the bundle moves rely on the copied bundle 0 holding four levels.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The level editor and its solver, from the editor start, on a copy of the data.
/// </summary>
public class EditorTests
{
	/// <summary>
	/// One line per level, read from the copy under Harness.Data rather than from the shipped
	/// files.
	/// </summary>
	static string[] Levels(int bundle)
	{
		return File.ReadAllLines(Path.Combine(Harness.Data, "LevelData", "LevelData" + bundle + ".txt"));
	}

	/// <summary>
	/// Solution lines for a bundle, one per level, in the same order as its level file.
	/// </summary>
	static string[] Solutions(int bundle)
	{
		return File.ReadAllLines(Path.Combine(Harness.Data, "Solutions", "LevelData" + bundle + "Solutions.txt"));
	}

	/// <summary>
	/// TilePoint already measures from the top-left corner, as the click command does. The short
	/// wait lets the click be handled before the caller asserts.
	/// </summary>
	static void ClickTile(int row, int column)
	{
		Vector2 p = Harness.TilePoint(row, column);
		Harness.Run(string.Format("click {0} {1};wait 0.1", p.x, p.y));
	}

	[Fact]
	public void ThePaletteShowsEveryCategoryAndStepsThroughItsVariations()
	{
		Harness.Start(true);
		// The name is passed as the assert message, so a failure names the missing palette entry.
		foreach (string name in new[] { "Grass Tile 1", "Red Tile", "Edge Tile", "Pit Tile", "Red Ball", "Stone", "Destroyable Block", "Tree1" })
			Assert.True(Harness.Shows(name), name);
		// The clicks are at fixed screen points, and the asserts state what they must bring up:
		// Grass Tile 2, then Bare Ground Tile 2 after two more clicks.
		Harness.Run("click 165 20;wait 0.1");
		Assert.True(Harness.Shows("Grass Tile 2"));
		Harness.Run("click 15 20;wait 0.1;click 15 20;wait 0.1");
		Assert.True(Harness.Shows("Bare Ground Tile 2"));
	}

	[Fact]
	public void TilesAndPiecesArePlacedPiecesOnlyOnStartingTiles()
	{
		Harness.Start(true);
		Harness.Click("Edge Tile");
		ClickTile(1, 1);
		// Placing a tile swaps in a clone of the prefab, hence the "(Clone)" suffix.
		Assert.Equal("Edge Tile(Clone)", Harness.Board.GetGameTileAt(1, 1).name);
		Harness.Click("Red Ball");
		ClickTile(1, 1);
		// The cell now holds an Edge Tile, and the ball is refused there. The `!` is Unity's
		// null-or-destroyed test.
		Assert.True(!Harness.Piece(1, 1));
		ClickTile(3, 3);
		Assert.True(Harness.Piece(3, 3) is GamePiece_Balls);
	}

	[Fact]
	public void ClearPieceRemovesAndMovePieceCarriesAPiece()
	{
		Harness.Start(true);
		// Kept so that the moved piece can be compared by identity rather than by type.
		GamePiece ball = Harness.Piece(0, 0);
		Harness.Click("Clear Piece");
		ClickTile(0, 2);
		Assert.True(!Harness.Piece(0, 2));
		Harness.Click("Move Piece");
		Vector2 from = Harness.TilePoint(0, 0), to = Harness.TilePoint(2, 0);
		Harness.Run(string.Format("drag {0} {1} {2} {3};wait 0.1", from.x, from.y, to.x, to.y));
		// Reference equality shows the same object was carried, not a new one made.
		Assert.True(Harness.Piece(2, 0) == ball);
		Assert.True(!Harness.Piece(0, 0));
	}

	[Fact]
	public void TheSlidersResizeTheBoardAndMoveTheCamera()
	{
		Harness.Start(true);
		// The asserts after each click state its effect. This one gives 6 rows by 4 columns.
		Harness.Run("click 112 465;wait 0.1");
		Assert.Equal(6, Harness.Board.VerticalCells);
		Assert.Equal(4, Harness.Board.HorizontalCells);
		Harness.Run("click 160 625;wait 0.1");
		// The camera's orthographic size is half the screen height minus CameraZoom, so a larger
		// zoom narrows the view.
		Assert.Equal(Screen.height * 0.5f - Harness.Board.CameraZoom, Camera.main.orthographicSize);
		Assert.True(Harness.Board.CameraZoom > 90f);
		Harness.Run("click 160 545;wait 0.1");
		Assert.Equal(9, Harness.Board.Offset);
		Assert.True(Camera.main.transform.position.x < 0f);
	}

	[Fact]
	public void NewDuplicateSaveAndDeleteChangeTheLevelFile()
	{
		Harness.Start(true);
		Harness.Click("Duplicate");
		Harness.Click("Save");
		Assert.Equal(5, Levels(0).Length);
		Assert.Equal(Levels(0)[0], Levels(0)[4]);
		// New gives a blank 5-row board, which the next Save writes as a sixth line.
		Harness.Click("New");
		Assert.Equal(5, Harness.Board.VerticalCells);
		Harness.Click("Save");
		Assert.Equal(6, Levels(0).Length);
		// Deleting the new level at index 5 leaves 5 lines, and the current level falls back to
		// index 4, the last one left.
		Harness.Click("Delete");
		Assert.Equal(5, Levels(0).Length);
		Assert.Equal(4, GameVariables.level);
	}

	[Fact]
	public void AfterASaveHereTheArrowsReachEveryLevelAndTheGridShowsThemAll()
	{
		Harness.Start(true);
		Harness.Click("Save");
		// Three clicks from level 0 reach level 3, the last of four, where the ">" control is
		// drawn disabled.
		for (int i = 1; i < 4; i++)
			Harness.Run("click 572 92;wait 0.1");
		Assert.Equal(3, GameVariables.level);
		Assert.False(GUI.controls.First(c => c.text == ">").enabled);
		// A further click moves to bundle 1 and resets the level index to 0.
		Harness.Run("click 572 52;wait 0.1");
		Assert.Equal(1, GameVariables.bundle);
		Assert.Equal(0, GameVariables.level);
		Harness.Restart();
		Harness.Click("play", 1f);
		Harness.Click("Bundle 0");
		// The grid draws one "level" button per saved level, so four for bundle 0.
		Assert.Equal(4, GUI.controls.Count(c => c.style == "level" && c.kind == "Button"));
	}

	[Fact]
	public void LevelsMoveWithinAndAcrossBundles()
	{
		Harness.Start(true);
		string first = Levels(0)[0];
		// Level > swaps the current level forward: its line moves to index 1 and the current index
		// follows.
		Harness.Click("Level >");
		Assert.Equal(first, Levels(0)[1]);
		Assert.Equal(1, GameVariables.level);
		// Bundle > moves the level to the end of bundle 1: bundle 0 drops from 4 lines to 3, and
		// the level becomes index 4 there.
		Harness.Click("Bundle >");
		Assert.Equal(3, Levels(0).Length);
		Assert.Equal(first, Levels(1)[4]);
		Assert.Equal(1, GameVariables.bundle);
		Assert.Equal(4, GameVariables.level);
		// < Bundle moves it back, appended after bundle 0's three remaining lines at index 3.
		Harness.Click("< Bundle");
		Assert.Equal(first, Levels(0)[3]);
		// With bundle 1's file gone, moving a level there creates the file holding only that line.
		File.Delete(Path.Combine(Harness.Data, "LevelData", "LevelData1.txt"));
		Harness.Click("Bundle >");
		Assert.Equal(new[] { first }, Levels(1));
	}

	[Fact]
	public void SolveWritesTheShortestSolutionAndPlayUsesIt()
	{
		// Fresh without Start, so the solution file can be replaced before the editor reads it.
		Harness.Fresh();
		// A stored best of 0 turns and no steps, so Solve has something to improve on.
		File.WriteAllLines(Path.Combine(Harness.Data, "Solutions", "LevelData0Solutions.txt"), new[] { "[Bundle 0, Level 0, Turns 0]" });
		Program.Start(true, Harness.Out);
		Harness.Run("wait 0.5");
		Harness.Click("Solve", 10f);
		Assert.StartsWith("[Bundle 0, Level 0, Turns 4] 1.", Solutions(0)[0]);
		// Each step is written as "n.Piece: Dir (...)" with a single colon, so 4 colons means 4
		// steps.
		Assert.Equal(4, Solutions(0)[0].Split(':').Length - 1);
		Harness.Click("Play", 1f);
		Assert.Equal(GameMode.Play, GameManager.mode);
		// Play takes the new best of 4 as the turn limit.
		Assert.True(Harness.Shows("Turn: 0 of 4"));
	}

	[Fact]
	public void PressToStopEndsASolveWithoutWriting()
	{
		Harness.Fresh();
		// Set before Start, so the editor opens on bundle 5, level 3, and its stored line can be
		// captured first.
		GameVariables.bundle = 5;
		GameVariables.level = 3;
		string before = Solutions(5)[3];
		Program.Start(true, Harness.Out);
		Harness.Run("wait 0.5");
		// No wait, so the stop click lands while the solver is still running.
		Harness.Click("Solve", 0f);
		Harness.Click("Press to stop", 2f);
		Assert.False(Harness.Board.inSolverMode);
		Assert.False(Harness.Shows("Press to stop"));
		Assert.Equal(before, Solutions(5)[3]);
	}

	[Fact]
	public void ASolveReportsABoardWithNoSolution()
	{
		Harness.Start(true);
		Harness.Click("New");
		Harness.Click("Red Ball");
		ClickTile(0, 0);
		Harness.Click("Save");
		Harness.Click("Solve", 5f);
		// With no solution found, the result goes to solverResults rather than to the file.
		Assert.Equal("Invalid Puzzle - No solution possible.", Harness.Board.solverResults);
	}
}
