using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game through the start, on a copy of the shipped data and fresh prefs folders.
/// </summary>
public static class Harness
{
	public static StringWriter Out = new StringWriter();
	public static string Data;

	static string Repo
	{
		get
		{
			DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory);
			while (!File.Exists(Path.Combine(d.FullName, "Game.slnx")))
				d = d.Parent;
			return d.FullName;
		}
	}

	static void Copy(string from, string to)
	{
		foreach (string dir in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
			Directory.CreateDirectory(dir.Replace(from, to));
		foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
			File.Copy(file, file.Replace(from, to));
	}

	/// <summary>
	/// A clean start: no objects, new prefs, today's daily bonus already claimed unless asked.
	/// </summary>
	public static void Fresh(bool claimDailyBonus = true)
	{
		Console.SetError(TextWriter.Null);
		EngineLoop.Reset();
		UnityEngine.Random.InitState(7);
		string root = Path.Combine(Path.GetTempPath(), "slider-tests-" + Guid.NewGuid().ToString("N"));
		Data = Path.Combine(root, "data");
		Copy(Path.Combine(Repo, "Assets", "StreamingAssets"), Data);
		Application.AssetsFolder = Path.Combine(Repo, "Assets");
		Application.DataFolder = Data;
		PlayerPrefs.Folder = Path.Combine(root, "prefs");
		if (claimDailyBonus)
			new DailyBonus().ClaimDailyBonus();
		GameVariables.level = 0;
		GameVariables.bundle = 0;
		GameVariables.displayBundles = true;
		GameVariables.isFirstLoadLevelSelection = true;
		GameVariables.flashHintsButtonCounter = 0;
		StoreKitBinding.answerPaid = false;
		Out = new StringWriter();
		Console.SetOut(Out);
	}

	/// <summary>
	/// Ends the run and starts again on the same data and prefs, as a player relaunching does.
	/// </summary>
	public static void Restart(bool edit = false)
	{
		EngineLoop.Reset();
		Program.Start(edit, Out);
		Run("wait 0.5");
	}

	public static void Start(bool edit = false, bool claimDailyBonus = true)
	{
		Fresh(claimDailyBonus);
		Program.Start(edit, Out);
		Run("wait 0.5");
	}

	/// <summary>
	/// Opens a level in play straight in the Sliders scene, as Next or the level grid does.
	/// </summary>
	public static void Level(int bundle, int level)
	{
		Fresh();
		GameVariables.bundle = bundle;
		GameVariables.level = level;
		GameVariables.isFirstLoadLevelSelection = false;
		Program.Start(false, Out);
		Application.LoadLevel("Sliders");
		Run("wait 0.5");
	}

	/// <summary>
	/// Plays a board of its own, given bottom row first with rows split by '|' and cells by spaces:
	/// G grass, E edge, P pit, R B N Y mushrooms; after ':' r b n y balls, s stone, d block, t tree.
	/// </summary>
	public static void Custom(string rows, int bestTurns, string solution = "", int bundle = 1)
	{
		Fresh();
		string[] tiles = { "G", "Grass Tile 1", "E", "Edge Tile", "P", "Pit Tile", "R", "Red Tile", "B", "Blue Tile", "N", "Green Tile", "Y", "Yellow Tile" };
		string[] pieces = { "r", "Red Ball", "b", "Blue Ball", "n", "Green Ball", "y", "Yellow Ball", "s", "Stone", "d", "Destroyable Block", "t", "Tree1" };
		string board = string.Join("|", rows.Split('|').Select(row => string.Join(",", row.Trim().Split(' ').Select(cell =>
		{
			string[] parts = cell.Split(':');
			string tile = tiles[Array.IndexOf(tiles, parts[0]) + 1];
			return parts.Length == 1 ? tile : tile + ":" + pieces[Array.IndexOf(pieces, parts[1]) + 1];
		}))));
		File.WriteAllText(Path.Combine(Data, "LevelData", "LevelData" + bundle + ".txt"), "0,0|0|" + board + "\n");
		File.WriteAllText(Path.Combine(Data, "Solutions", "LevelData" + bundle + "Solutions.txt"), string.Format("[Bundle {0}, Level 0, Turns {1}] {2}\n", bundle, bestTurns, solution));
		GameVariables.bundle = bundle;
		GameVariables.isFirstLoadLevelSelection = false;
		Program.Start(false, Out);
		Application.LoadLevel("Sliders");
		Run("wait 0.5");
	}

	/// <summary>
	/// Loads the Sliders scene again, as Reset does, so prefs set by a test are read.
	/// </summary>
	public static void Reload()
	{
		Application.LoadLevel("Sliders");
		Run("wait 0.5");
	}

	public static void Run(string commands)
	{
		Program.Run(new StringReader(commands.Replace(";", "\n")), Out);
	}

	public static GameBoard Board { get { return GameBoard.Instance; } }

	public static GamePiece Piece(int row, int column)
	{
		return Board.GetGameTileAt(row, column).TilePiece;
	}

	/// <summary>
	/// Where a click on the tile lands, from the top-left corner.
	/// </summary>
	public static Vector2 TilePoint(int row, int column)
	{
		Vector3 p = Board.GetGameTileAt(row, column).GetComponent<MeshCollider>().ScreenCentre(Camera.main);
		return new Vector2(p.x, Screen.height - p.y);
	}

	/// <summary>
	/// Drags from a tile the way a player swipes a ball, then lets the move play out.
	/// </summary>
	public static void Drag(int row, int column, MoveDirection direction, float wait = 2f)
	{
		Vector2 from = TilePoint(row, column);
		Vector2 by = direction == MoveDirection.Up ? new Vector2(-60, -60) : direction == MoveDirection.Right ? new Vector2(60, -60)
			: direction == MoveDirection.Down ? new Vector2(60, 60) : new Vector2(-60, 60);
		Run(string.Format("drag {0} {1} {2} {3};wait {4}", from.x, from.y, from.x + by.x, from.y + by.y, wait));
	}

	internal static GUIControl Control(string styleOrText)
	{
		return GUI.controls.LastOrDefault(c => c.style == styleOrText || c.text == styleOrText || c.text.StartsWith(styleOrText + "\n"));
	}

	public static bool Shows(string styleOrText)
	{
		return Control(styleOrText) != null;
	}

	/// <summary>
	/// Clicks the middle of the control with this style or text, as drawn in the last frame.
	/// </summary>
	public static void Click(string styleOrText, float wait = 0.2f)
	{
		GUIControl c = Control(styleOrText);
		Assert.True(c != null, "no control " + styleOrText);
		Run(string.Format("click {0} {1};wait {2}", c.rect.x + c.rect.width / 2, c.rect.y + c.rect.height / 2, wait));
	}
}
