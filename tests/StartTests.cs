/*
 * Drives Program directly with newline-separated commands and reads its text output. It also
 * checks that every shipped level loads with a solution as long as its best, and that pausing and
 * resuming offers the daily bonus. The first test writes to its own StringWriter rather than
 * Harness.Out, so its screen dump is searched on its own.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The start on a list of commands, the shipped levels, and the pause and resume messages.
/// </summary>
public class StartTests
{
	[Fact]
	public void TheStartOpensALevelFromTheMenuAndADragRollsABall()
	{
		Harness.Fresh();
		StringWriter output = new StringWriter();
		Program.Start(false, output);
		// Fixed click points whose outcome the asserts state: they end in the Sliders scene with
		// the turn label and undo button drawn.
		Program.Run(new StringReader("wait 1\nclick 722 286\nwait 1\nclick 480 320\nwait 1\nclick 135 100\nwait 2\nscreen\nquit\nscreen\n"), output);
		string text = output.ToString();
		Assert.Contains("scene Sliders", text);
		Assert.Contains("Label [32,14 173x115] \"Turn: 0 of 4\" style=label", text);
		Assert.Contains("Button [741,0 115x115] \"\" style=undo", text);
		Assert.Contains("object Blue Ball(Clone) at 480 432", text);
		// Object lines give a position and, for a clickable object, the click point that the next
		// drag starts from.
		Assert.Contains("object Grass Tile 1(Clone) at 480 464 click 480 480", text);
		// An offset of -60, -60 is what Harness.Drag uses for Up.
		Program.Run(new StringReader("drag 480 480 420 420\nwait 2\n"), output);
		Assert.Contains("music Game Theme 1", output.ToString());
		Assert.Equal(1, GameBoard.Instance.Score);
		Assert.Contains("sound Move_EatCorrect_Blue", output.ToString());
	}

	[Fact]
	public void EveryShippedLevelLoadsWithItsBestTurnsAndSolution()
	{
		for (int bundle = 0; bundle < GameVariables.totalBundles; bundle++)
		{
			for (int level = 0; level < GameVariables.totalLevels; level++)
			{
				// Level calls Fresh each time, so no level sees another's state.
				Harness.Level(bundle, level);
				GameBoard board = Harness.Board;
				Assert.Equal(GameVariables.totalLevels, board.TotalSavedGameBoards);
				// At least 4 turns for the very first level, at least 2 for every other.
				Assert.True(board.bestSolutionTime >= (bundle == 0 && level == 0 ? 4 : 2));
				board.LoadSolution();
				// The loaded solution has one step per turn of the stored best.
				Assert.Equal(board.bestSolutionTime, board.solution.Count);
				for (int r = 0; r < board.VerticalCells; r++)
					for (int c = 0; c < board.HorizontalCells; c++)
						Assert.True(board.GetGameTileAt(r, c)._renderer.material.mainTexture != null);
				Assert.NotEmpty(Object.FindObjectsOfType(typeof(GamePiece_Balls)));
			}
		}
	}

	[Fact]
	public void ResumingOnANewDayOffersTheDailyBonus()
	{
		Harness.Level(1, 0);
		Assert.False(Harness.Shows("bonus"));
		// An old stored date makes the next resume treat today as a new day.
		PlayerPrefs.SetString("DailyBonusDate", "2000-01-01");
		Harness.Run("pause;resume;wait 0.1");
		Assert.True(Harness.Shows("bonus"));
	}
}
