using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

/// <summary>
/// Represent the physical environment that the game is played in.
/// Abstract logic for reading a level file and setting up appropriate tiles and pieces
/// to be played by the player.
/// </summary>
public class GameBoard : MonoBehaviour {

	//size of tiles used to fit real screen
	public float tileHeight = 96.0f;
	public float tileWidth = 128.0f;
	
	//Time it takes to animate moving 1 tile's distance
	const float timeToCrossOneTile = 0.1f;
	//Scale factors to spread out the tiles slightly, but without gaps
	const float cellSpacingScaleFactor = 1.0f;
	
	const string dataFileName = "/LevelData/LevelData{0}.txt";
	const string solutionDataFileName = "/Solutions/LevelData{0}Solutions.txt";
	const string tileAssetsPath = "Prefabs/Tiles/";
	const string pieceAssetsPath = "Prefabs/Pieces/";
	const string arrowAssetsPath = "Prefabs/Arrows/";
	const int totalSolutionIterationAttempts = 18;
	const int baseVariations = 6;
	public const int minimumCellLimit = 1;
	public const int maximumCellLimit = 9;
	
	private int numberOfBallsToWin = 0;
	
	public bool IsPlayerWin { get; private set; }
	public bool IsPlayerPerfectWin { get; private set; }
	public bool IsPlayerLoss { get; private set; }
	public bool IsPlayerLossDueToTurnLimit { get; private set; }
	public int Score { get; private set; }
	
	//--------------------------------------------------
	//Singleton Reference
	private static int _instances = 0;
	private static GameBoard _instance = null;
	public static GameBoard Instance { get { return _instance; } }

	//Saved board metadata (used in editor mode)
	//--------------------------------------------------
	private int boardSavedIndex;
	public int TotalSavedGameBoards { get; private set; }

	//Main game tile MxN array
	//--------------------------------------------------
	private GameTile[,] gameTiles;

	//Board dimensions
	//--------------------------------------------------
	private int verticalCells;
	private int horizontalCells;

	public int VerticalCells { get { return verticalCells; } }
	public int HorizontalCells { get { return horizontalCells; } }

	//Board Offset
	//--------------------------------------------------
	private int offset = 0;
	private int verticalOffset = 0;

	public int Offset { get { return offset; } }
	public int VerticalOffset { get { return verticalOffset; } }

	//Camera Zoom
	//--------------------------------------------------
	private float cameraZoom = 0.0f;
	private float actualZoom;

	public float CameraZoom { get { return cameraZoom; } }

	//Default camera position
	//--------------------------------------------------
	private Vector3 defaultCamPos;

	//Game tile reference
	//--------------------------------------------------
	public GameTile GetGameTileAt(GamePosition position)
	{
		return GetGameTileAt(position.Row, position.Column);
	}
	public GameTile GetGameTileAt(int row, int column)
	{
		if(null == gameTiles[row,column])
			Debug.Log(string.Format("Attempt to access null tile at Row {0}, Col {1}", row, column));
		return gameTiles[row, column];
	}
	
	//Game piece coordinate calculations
	//--------------------------------------------------
	private static Vector3 GetPieceCoordinates(GameTile tile, GamePiece piece)
	{
		//get the transform position of the game tile and add the offset to correctly align the player on the tile
		//for the different tile types
		return tile.transform.position + (piece.PositionOffset * piece.spriteSize);
	}
	public Vector3 GetPieceCoordinates(GamePosition position, GamePiece piece)
	{
		return GetPieceCoordinates(GetGameTileAt(position), piece);
	}
	private static Vector3 GetPieceCoordinates(GamePiece piece)
	{
		return GetPieceCoordinates(piece.Tile, piece);
	}

	//Cell position calculations
	//--------------------------------------------------
	private static float CalculateCellOffset(int cellStripIndex, float totalNumberOfCellsInStrip)
	{
		// Centres a strip of cells on zero: index i of n sits at i - (n-1)/2, so for n = 4 the
		// offsets are -1.5, -0.5, 0.5, 1.5, scaled by cellSpacingScaleFactor.
		return cellSpacingScaleFactor * ((-0.5f * totalNumberOfCellsInStrip) + 0.5f + cellStripIndex);
	}

	private int GetBestSolutionTime()
	{
		string[] solutions = File.ReadAllLines(Application.dataPath + string.Format(solutionDataFileName, GameVariables.bundle));
		// Returns 0 when the level has no line in the solutions file. Callers treat 0 as "no turn
		// limit".
		if(GameVariables.level >= solutions.Length)
		{
			return 0;
		}
		else
		{
			// A solution line begins "[Bundle b, Level l, Turns t]". Splitting on '[', ',', ']'
			// and space yields empty entries, which puts the turn count at index 8. Lines with
			// fewer than nine fields give 0.
			string[] solutionData = solutions[GameVariables.level].Split(new char[]{'[', ',', ']',' '});
			int bestTime = 0;
			if(solutionData.Length>=9)
			{
				bestTime = int.Parse(solutionData[8]);
			}

			return bestTime;
		}
	}

	private void BestSolutionTimeDroid()
	{
		string filePath = Application.streamingAssetsPath + string.Format(solutionDataFileName, GameVariables.bundle);
		Debug.LogError(filePath);
		string filedata = string.Empty;
		if(filePath.Contains("://"))
		{
			WWW www = new WWW(filePath);
			while(!www.isDone)
				Debug.Log("loading file...");
			filedata = www.text;
		}
		else filedata = File.ReadAllText(filePath);
		
		Debug.LogError("solutions:"+filedata);
		
		char[] sep= {'\n', '\r'};
		string[] solutions = filedata.Split(sep, System.StringSplitOptions.RemoveEmptyEntries);
		Debug.LogError("data1:"+solutions.Length);
		// A level with no line yet, such as a new board in the editor, has no best time, as in
		// GetBestSolutionTime. The turn count sits at index 8 here for the same reason as there.
		solutions = (GameVariables.level < solutions.Length ? solutions[GameVariables.level] : string.Empty).Split(new char[]{'[', ',', ']',' '});
		
		Debug.LogError("data2:" + solutions.Length);
		
		int result = 0;
		// A turn count that can't be parsed leaves bestSolutionTime at 0, which turns off the
		// turn-limit loss in IncreaseScore.
		if(solutions.Length > 8 && int.TryParse(solutions[8], out result))
		{
			bestSolutionTime = result;
			Debug.LogError(bestSolutionTime);
		}
		else
		{
			bestSolutionTime = 0;
		}
	}

	public List<Solution> solution;
	public void LoadSolution()
	{
		solution = new List<Solution>();
		LoadSolutionDroid();
	}
	private void LoadSolutionDroid()
	{
		solution = new List<Solution>();
		string filePath = Application.streamingAssetsPath + string.Format(solutionDataFileName, GameVariables.bundle);
		
		string filedata = string.Empty;
		if(filePath.Contains("://"))
		{
			WWW www = new WWW(filePath);
			while(!www.isDone)
				Debug.Log("loading file...");
			filedata = www.text;
		}
		else filedata = File.ReadAllText(filePath);
		
		char[] sep= {'\n', '\r'};
		string[] solutions = filedata.Split(sep, System.StringSplitOptions.RemoveEmptyEntries);
		// Moves in a solution line are separated by ':'. Entry 0 is the "[Bundle, Level, Turns]"
		// header, so the loop starts at 1.
		solutions = solutions[GameVariables.level].Split(":"[0]);
		for(int i = 1; i < solutions.Length; i ++)
		{
			char[] charSep = {'(', '[', ',', ']'};
			// Each entry reads like "Right Ball: Up ([r, c] -> [r2, c2])". Splitting on '(', '[',
			// ',' and ']' leaves the direction word in data[0] and the start row and column in
			// data[2] and data[3].
			string[] data = solutions[i].Trim().Split(charSep);
			
			GamePosition pos = new GamePosition(int.Parse(data[2]), int.Parse(data[3]));
			MoveDirection dir = MoveDirection.None;
			// Any other direction word stays as MoveDirection.None.
			switch(data[0].Trim())
			{
			case "Up":
				dir = MoveDirection.Up;
				break;
			case "Down":
				dir = MoveDirection.Down;
				break;
			case "Right":
				dir = MoveDirection.Right;
				break;
			case "Left":
				dir = MoveDirection.Left;
				break;
			}
			solution.Add(new Solution(pos, dir));
		}
	}
	
	/// <summary>
	/// This is the instant, non-animated form of ExecuteMoveSequence. It consumes the whole
	/// sequence, so the caller's sequence is empty afterwards.
	/// </summary>
	private void SolverExecuteMoveSequence(GameMoveSequence moveSequence)
	{
		//for every move within the sequence
		do
		{
			//determine properties
			GamePiece piece = moveSequence[0].Piece;
			GameTile tile = GetGameTileAt(moveSequence[0].Position);
			bool hidden = moveSequence[0].IsHidden;
			bool startMove = (MoveFlags.StartPosition == moveSequence[0].MoveFlags);
			
			//if a sprite move is needed, link the player
			if (!hidden && !startMove)	piece.LinkPieceToTile(tile);
			
			//if this tile needs a tile type action, perform it
			if (!hidden) tile.PerformTileActions(piece);
			
			//play piece animation
			piece.PeformMoveAction(tile, startMove);
			
			moveSequence.RemoveAt(0);
		}while(moveSequence.IsValid);
	}

	/// <summary>
	/// Returns true as soon as any coloured tile whose matching ball is still on the board has all
	/// four neighbours blocked. The search uses this to prune states that can no longer be won.
	/// </summary>
	private bool SolverColouredTilesAreBlocked()
	{
		foreach(var colouredTile in solverColouredTiles)
		{
			GamePiece_Balls targetPiece = solverPiecesUseableByPlayer.Find(p => p.PieceColor == colouredTile.color) as GamePiece_Balls;
			if(targetPiece == null || targetPiece.Tile == null)
				continue;


			GamePosition pos = colouredTile.TilePosition;
			bool allBlocked = true;
			if(IsUnblockedTile(pos.Row + 1, pos.Column))
				allBlocked = false;
			if(IsUnblockedTile(pos.Row - 1, pos.Column))
				allBlocked = false;
			if(IsUnblockedTile(pos.Row, pos.Column + 1))
				allBlocked = false;
			if(IsUnblockedTile(pos.Row, pos.Column - 1))
				allBlocked = false;

			if(allBlocked == true)
				return true;
		}

		return false;
	}

	private bool IsUnblockedTile(int row, int column)
	{
		// Positions off the board count as blocked.
		if(row < 0 || row >= VerticalCells || column < 0 || column >= HorizontalCells)
		{
			return false;
		}
		GameTile tile = GetGameTileAt(row,column);
		// A neighbour occupied by a ball still counts as open. Any other piece, or a blocking
		// tile, counts as closed.
		if(tile.isBlockingTile || (tile.TilePiece != null && ! (tile.TilePiece as GamePiece_Balls)))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Restores the score saved with a search state and clears the win and loss flags, so the next
	/// trial move is judged from a fresh state.
	/// </summary>
	private void SolverResetScore(int score)
	{
		Score = score;
		IsPlayerLoss = false;
		IsPlayerWin = false;
	}

	public string solverResults;
	private int currentSolutionID = 0;
	private bool solverFinished = false;
	private bool solverNonUseableByPlayerPiecesInPlay = false;
	private List<string> solverSavedStates;
	private HashSet<string> solverSavedStatesHashSet;
	private List<GamePiece> solverPieces;
	private List<GamePiece> solverPiecesUseableByPlayer;
	private List<GameTile_Coloured> solverColouredTiles;

	/// <summary>
	/// Expands one search state. Each usable piece is tried in every direction, and each new board
	/// that is legal and not seen before is returned as a child state. Returns null once a win is
	/// found and written out.
	/// </summary>
	private List<SolutionBoardState> SolverFindAllPiecesThatCanMoveAndExecute(SolutionBoardState previousSolutionBoardState)
	{
		List<SolutionBoardState> boardStates = new List<SolutionBoardState>();
		SolverLoadGameBoard(previousSolutionBoardState);

		foreach (GamePiece piece in solverPiecesUseableByPlayer)
		{
			if(piece.Tile == null)
			{
				continue;
			}

			//for every move direction
			foreach (MoveDirection moveDirection in Enum.GetValues(typeof(MoveDirection)))
			{
				// Moving the same ball straight back only undoes the previous move, so it is
				// skipped. When non-player pieces are in play, a reverse move can still change the
				// board, so that case is decided below.
				bool isPreviousOppositeMove = piece.PieceColor == previousSolutionBoardState.ballColourMoved && moveDirection == GameDirection.ReverseMoveDirection(previousSolutionBoardState.moveDirection);
				if(moveDirection == MoveDirection.None || (!solverNonUseableByPlayerPiecesInPlay && isPreviousOppositeMove))
				{
					continue;
				}

				// The board has to be reloaded before every trial. Path finding and execution both
				// change piece links.
				SolverLoadGameBoard(previousSolutionBoardState); //Need to reset the board as the FindMovementPathFromTileForDirection alters the pieces.

				//find the end tile for the exit direction along with the tile list of movements
				GameMoveSequence moveArray = FindMovementPathFromTileForDirection(piece.Tile.TilePosition, moveDirection);
				
				if(solverNonUseableByPlayerPiecesInPlay && isPreviousOppositeMove)
				{
					// A reverse move that moves only balls just undoes the last move, so it is
					// dropped.
					if(moveArray.TrueForAll(m => m.Piece as GamePiece_Balls))
					{
						continue;
					}
				}

				//if there is more than 1 tile in the path list meaning more than just the start tile was found
				if(moveArray.Count > 1)
				{
					string log = string.Format("[{0}, {1}] -> [{2}, {3}]", moveArray[0].Position.Row, moveArray[0].Position.Column, moveArray.Last().Position.Row, moveArray.Last().Position.Column);

					//execute all the movements
					SolverExecuteMoveSequence(moveArray);

					//If the player is in a loss state following this move, skip it
					if(IsPlayerLoss)
					{
						continue;
					}

					//If there are multiple pieces and multiple colour peg tiles, confirm all peg tiles are not blocked.
					if(solverNonUseableByPlayerPiecesInPlay && SolverColouredTilesAreBlocked())
					{
						continue;
					}

					// The new board is saved under the next id before that id is handed out.
					// Duplicate boards return false and are pruned.
					if(!SolverSaveGameBoard(currentSolutionID + 1))
					{
						continue;
					}

					// The iteration number is the depth in moves from the starting board. The
					// score is stored so SolverLoadGameBoard can restore it.
					SolutionBoardState boardState = new SolutionBoardState(++currentSolutionID, previousSolutionBoardState, previousSolutionBoardState.iteration + 1, moveDirection, piece.PieceColor, log, this.Score);

					//if this board has resulted in a win condition, stop the solver
					if (IsPlayerWin)
					{
						WriteSolution(boardState);
						solverFinished = true;
						return null;
					}
					
					//add the board state to the list
					boardStates.Add(boardState);
				}
			}
		}
		
		return boardStates;
	}


	public void WriteSolution(SolutionBoardState finalState)
	{
		string solutionBuffer = string.Empty;
		// Walks from the winning state back toward the root, stopping before the root, which has
		// no log. Each log is prepended, so the moves come out in play order.
		for(SolutionBoardState currentState = finalState; currentState.parent != null; currentState = currentState.parent)
		{
			solutionBuffer = string.Format("{0}\n{1}", currentState.log, solutionBuffer);
		}
		solutionBuffer = string.Format("\n{0}", solutionBuffer);
		Debug.Log(string.Format("Solution: {0}", solutionBuffer));
		Debug.Log(string.Format("Solution found in {0} iterations.", finalState.iteration));
		solverResults = string.Format("Solution found in {0} iterations.", finalState.iteration);
		
		//file writing
		if (!Directory.Exists(Application.dataPath + "/" + solutionDataFileName.Split('/')[1]))
		{
			Directory.CreateDirectory(Application.dataPath + "/" + solutionDataFileName.Split('/')[1]);
		}
		
		if (!File.Exists(Application.dataPath + string.Format(solutionDataFileName, GameVariables.bundle)))
		{
			StreamWriter writer = File.CreateText(Application.dataPath + string.Format(solutionDataFileName, GameVariables.bundle));
			writer.Close();
		}
		
		List<string> solutionList = new List<string>(File.ReadAllLines(Application.dataPath + string.Format(solutionDataFileName, GameVariables.bundle)));
		
		// Pads the file with placeholder "Turns 0" lines so that the index of the current level
		// exists.
		for (int i = solutionList.Count; i <= GameVariables.level; i++)
		{
			solutionList.Add(string.Format("[Bundle {0}, Level {1}, Turns {2}]", GameVariables.bundle, i, 0));
		}
		
		// The whole solution is kept on one line: the header followed by the move logs.
		// LoadSolutionDroid and the best-time readers both depend on this layout.
		solutionList[GameVariables.level] = string.Format("[Bundle {0}, Level {1}, Turns {2}]", GameVariables.bundle, GameVariables.level, finalState.iteration) + solutionBuffer.Replace("\n", " ");
		
		File.WriteAllLines(Application.dataPath + string.Format(solutionDataFileName, GameVariables.bundle), solutionList.ToArray());
	}

	public bool inSolverMode = false;
	public int bestSolutionTime = 0;
	
	/// <summary>
	/// A node in the breadth-first solver tree. Following parent links rebuilds the move list, and
	/// id indexes the saved board string.
	/// </summary>
	[Serializable]
	public class SolutionBoardState
	{
		public int id = 0;
		public SolutionBoardState parent = null;
		public int iteration = 0;
		public MoveDirection moveDirection = MoveDirection.None;
		public GameColours ballColourMoved = GameColours.Gray;
		public string log = string.Empty;
		public int score = 0;
		
		public SolutionBoardState(int id, SolutionBoardState previousBoard, int iteration, MoveDirection moveDirection, GameColours ballColourMoved, string move, int score)
		{
			this.id = id;
			this.parent = previousBoard;
			this.iteration = iteration;
			this.moveDirection = moveDirection;
			this.ballColourMoved = ballColourMoved;
			this.log = string.Format("{0}.{1} Ball: {2} ({3})", iteration, ballColourMoved, moveDirection, move);
			this.score = score;
		}
		
		/// <summary>
		/// The root state: id 0, no parent, iteration 0.
		/// </summary>
		public SolutionBoardState()
		{
			id = 0;
			parent = null;
			iteration = 0;
			moveDirection = MoveDirection.None;
			ballColourMoved = GameColours.Gray;
			log = string.Empty;
			score = 0;
		}
	}
	
	/// <summary>
	/// Reloads the current level, which also restores the real pieces after the solver has moved
	/// them around.
	/// </summary>
	public void ResetSolver()
	{
		LoadGameBoard(GameVariables.level);
		inSolverMode = false;
		solverFinished = false;
		solverNonUseableByPlayerPiecesInPlay = false;
		solverSavedStates = new List<string>();
		solverSavedStatesHashSet = new HashSet<string>();
		solverPiecesUseableByPlayer = new List<GamePiece>();
		solverColouredTiles = new List<GameTile_Coloured>();
		solverPieces = new List<GamePiece>();
		currentSolutionID = 0;
		removedStates = 0;
	}

	private int removedStates = 0;
	
	/// <summary>
	/// Breadth-first search over board states, one depth level per outer loop pass, up to
	/// totalSolutionIterationAttempts + 1 levels. It runs as a coroutine and yields every 250
	/// states and once after each level, so the frame doesn't freeze.
	/// </summary>
	public IEnumerator FindSolution()
	{
		ResetSolver();
		
		float solverStartTime = Time.realtimeSinceStartup;
		inSolverMode = true;
		solverResults = null;
		
		//Disable all Sound FX
		SoundManager.instance.SetSoundsOn(false);
		MusicManager.instance.StopMusic();
		
		List<SolutionBoardState> currentBoardStates = new List<SolutionBoardState>();
		List<SolutionBoardState> nextBoardStates = new List<SolutionBoardState>();
		List<SolutionBoardState> newBoardStates = new List<SolutionBoardState>();
		
		//Retrieve all the coloured tiles and pieces on the board
		solverColouredTiles.AddRange(GameObject.FindSceneObjectsOfType(typeof(GameTile_Coloured)) as GameTile_Coloured[]);
		foreach (GameObject piece in GameObject.FindGameObjectsWithTag("Game Piece"))
		{
			solverPieces.Add(piece.GetComponent<GamePiece>());
			
			if(solverPieces.Last().IsUsableByPlayer)
			{
				solverPiecesUseableByPlayer.Add(solverPieces.Last());
			}
			else
			{
				solverNonUseableByPlayerPiecesInPlay = true;
			}
			// Pieces are hidden while the solver shuffles them around the board.
			solverPieces.Last().SetRenderEnableMask(false);
		}
		
		//create a base game state board
		currentBoardStates.Add(new SolutionBoardState());
		// The root board is saved as state 0. Its id has to match the index used in
		// SolverLoadGameBoard.
		SolverSaveGameBoard(0);

		//Need to confirm pegs are no good before the first turn, for example the player piece may be on a coloured tile
		if(SolverColouredTilesAreBlocked())
		{
			currentBoardStates.Clear();
		}
		
		int states = currentBoardStates.Count;
		int iteration = 0;
		
		// Stops when there are no states left, when a win has been found, or after the depth
		// limit.
		while(states > 0 && !solverFinished && iteration <= totalSolutionIterationAttempts)
		{
			Debug.Log(string.Format("Iteration {0}/{1} ({2} states)", iteration+1, totalSolutionIterationAttempts, states));
			
			for(int i = 0; i < states; i ++)
			{
				// inSolverMode can be cleared from outside, which cancels the search partway
				// through.
				if(solverFinished || !inSolverMode)
				{
					break;
				}
				
				newBoardStates = SolverFindAllPiecesThatCanMoveAndExecute(currentBoardStates[i]);
				if(newBoardStates != null)
				{
					nextBoardStates.AddRange(newBoardStates);
				}
				
				if(i%250 == 0 && i != 0)
				{
					yield return null;
				}
			}
			
			if(solverFinished || !inSolverMode)
			{
				break;
			}
			
			//Remove the previously saved states as we don't need them for the next iteration.
			solverSavedStates.RemoveRange(0, states);
			removedStates += states;
			
			currentBoardStates.Clear(); //remove all the previous array elements
			currentBoardStates.AddRange(nextBoardStates); //add the new states for the next iteration
			states = currentBoardStates.Count();
			nextBoardStates.Clear();
			
			yield return null;
			iteration += 1;
		}

		if(inSolverMode == false)
		{
			Debug.Log("Solver was terminated early by user.");
			ResetSolver();
			yield break;
		}

		// The depth-limit message is written first. If the state list is also empty, the next
		// check overwrites it.
		if(iteration > totalSolutionIterationAttempts)
		{
			solverResults = "No solution possible within " + totalSolutionIterationAttempts + " turns.";
			Debug.Log(solverResults);
		}
		if(currentBoardStates.Count <= 0)
		{
			solverResults = "Invalid Puzzle - No solution possible.";
			Debug.Log(solverResults);
		}
		
		ResetSolver();
		
		Debug.Log(string.Format("Solver finished in {0:F2} seconds.", Time.realtimeSinceStartup - solverStartTime));
	}
	
	public void SolverLoadGameBoard(SolutionBoardState boardState)
	{
		//Get the board corresponding to the specified index.
		var targetBoardArray = solverSavedStates[boardState.id - removedStates].Split('|');
		
		//unlink all the pieces from the main array
		foreach (GamePiece piece in solverPieces)
		{
			piece.UnlinkPieceFromTile();
		}
		
		//only actively linked pieces are linked again, using the stored row and column values.
		for (int i=0; i<solverPieces.Count;i ++)
		{
			string[] c = targetBoardArray[i].Split(',');
			// "C" means the piece was on a tile and gets relinked. "D" means it was unlinked, and
			// it stays unlinked.
			if(c[2].Equals("C"))solverPieces[i].LinkPieceToTile(GetGameTileAt(new GamePosition(int.Parse(c[0]), int.Parse(c[1]))));
		}
			
		boardSavedIndex = boardState.id;
		SolverResetScore(boardState.score);
	}
	
	public bool SolverSaveGameBoard(int boardIndex)
	{
		boardSavedIndex = boardIndex;
		
		//prepare local string
		string bufferString = null;
		
		foreach (GamePiece piece in solverPieces)
		{
			if(piece.Tile != null)
			{
				bufferString += string.Format("{0},{1},{2}|", piece.Tile.BoardRow, piece.Tile.BoardColumn, "C");
			}
			else
			{
				bufferString += string.Format("{0},{1},{2}|", piece.UnlinkedTile.TilePosition.Row, piece.UnlinkedTile.TilePosition.Column, "D");
			}
		}
		
		// The hash set makes the duplicate check constant-time. The list keeps insertion order,
		// which the id-based indexing needs.
		if(solverSavedStatesHashSet.Contains(bufferString))
		{
			return false;
		}
		
		//save string to local in memory collection
		solverSavedStates.Add(bufferString);
		solverSavedStatesHashSet.Add(bufferString);

		return true;
	}

	public GameMoveSequence FindMovementPathFromTileForDirection(GamePosition start, MoveDirection moveDirection)
	{
		GamePiece pieceBeingMoved = GetGameTileAt(start).TilePiece;
		GameDirection d = new GameDirection(moveDirection, MoveFlags.None, pieceBeingMoved);
		return FindMovementPathForDirection(d);
	}

	/// <summary>
	/// Builds the full path for a move, including chain reactions. A tile exit can start another
	/// piece moving, and that piece is pushed as a new direction and handled after the current
	/// piece finishes.
	/// </summary>
	private GameMoveSequence FindMovementPathForDirection(GameDirection direction)
	{
		Debug.Log("Begin Move Search");

		//create the move sequence to be executed
		GameMoveSequence moveSequence = new GameMoveSequence();
		
		//Keep track of each set of movements
		List<GameDirection> directions = new List<GameDirection>() { direction };
		
		//for every direction to go
		while(directions.Count != 0)
		{
			//Get the current direction to be processed
			GameDirection currentDirection = directions.Last();
			directions.RemoveAt(directions.Count - 1);
			
			//Get reference to the target piece
			GamePiece targetPiece = currentDirection.Piece;
			
			//Get starting tile position for the targeted piece.
			GamePosition moveStartPosition = targetPiece.GetMoveStartPosition();
			
			Debug.Log(string.Format("Move new piece: {0}: from {1},{2} dir {3}  {4}", targetPiece.PieceColor, moveStartPosition.Row, moveStartPosition.Column, currentDirection.Direction, string.Empty));
			
			//Add the starting tile for this piece to the move sequence collection
			moveSequence.Add(new GameMove(moveStartPosition, MoveFlags.StartPosition, targetPiece));
			
			// Caps a single piece's path at 20 steps and returns an empty sequence beyond that, which
			// stops tile loops from running forever; callers take it as no move.
			int safety = 0;
			
			//while there are more moves to be performed
			while (currentDirection != null)
			{
				safety ++;
				if(safety > 20)
				{
					return new GameMoveSequence();
				}
				
				//calculate the next location to move to
				GamePosition nextPosition = moveStartPosition.MoveResult(currentDirection);
				
				//Stop the next move if:
				//	Move is NOT a direction, i.e. not to be hidden from game board
				//	AND new position is not valid, off the edges of play field
				//	OR tile is some kind of blocking tile
				if(!currentDirection.IsNone && !nextPosition.IsValid(horizontalCells, verticalCells) || GetGameTileAt(nextPosition).IsBlockingTile(targetPiece))
				{
					break;
				}
				
				//Increment move count
				targetPiece.IncreaseMoveCount();
				
				//add this new move to the move sequence collection
				moveSequence.Add(new GameMove(nextPosition, MoveFlags.None, targetPiece, currentDirection.IsHidden || GetGameTileAt(nextPosition).NeedsHiddenMoveToEnter(targetPiece)));
				
				//get extra direction if this move is more complex
				if(null != currentDirection.Piece)
				{
					// A direction that names another piece means this step pushes that piece. Its
					// onward direction comes from the tile where the push happens.
					if(currentDirection.Piece != targetPiece)
					{
						Debug.Log(string.Format("Start Add New piece {0} at {1},{2}", currentDirection.Piece.PieceColor, moveStartPosition.Row, moveStartPosition.Column));
						//ask the finishing tile for any extra directions
						GameDirection newDirection = GetGameTileAt(moveStartPosition).FindExitDirection(currentDirection, currentDirection.Piece);
						//add the new direction to the list of directions to take care of
						directions.Add(newDirection);

						Debug.Log(string.Format("Add piece {0} direction {1}", currentDirection.Piece.PieceColor, newDirection.Direction));
					}
				}
				
				//if the next move is a direction, a move action or null then we have finished
				if(currentDirection.IsNone || (currentDirection.MoveFlags & MoveFlags.MoveAction) != 0)
				{
					break;
				}
				
				//move next tile
				moveStartPosition = nextPosition;
				
				//see that tiles exit direction
				currentDirection = GetGameTileAt(moveStartPosition).FindExitDirection(currentDirection, targetPiece);
			}
			
			targetPiece.ResetMoveCount();
			
			//add end move tag to the last addition
			if(moveSequence.Count != 0)
			{
				// The last entry of each piece's path is tagged EndPosition. Hint arrows and
				// animation read this tag.
				moveSequence.Last().MoveFlags |= MoveFlags.EndPosition;
			}
		}
		
		return moveSequence;
	}

	private float moveStartTime;
	private Vector3 pieceMoveStartingPosition;
	private GamePiece pieceBeingMoved;
	private List<MoveIndicator> hintIndicators = new List<MoveIndicator>();

	public GameMoveSequence hintSequence = null;

	/// <summary>
	/// Must be called before ExecuteMoveSequence. It sets the clock and start position that the
	/// interpolation is measured from.
	/// </summary>
	public void BeginMoveSequence(GamePiece pieceToMove)
	{
		//store time of this move in order to calculate animation
		moveStartTime = Time.time;
		
		//store reference to piece being moved
		pieceBeingMoved = pieceToMove;
		pieceBeingMoved.StopAllCoroutines();
		
		//store the starting position of the game piece being tiggered
		pieceMoveStartingPosition = pieceBeingMoved.transform.position;
		
		//play rolling loop
		SoundManager.instance.PlayRollingLoop(pieceToMove.PieceColor);
	}
	
	/// <summary>
	/// Called every frame to advance the animation. Each timeToCrossOneTile (0.1 s) of elapsed time
	/// finishes one tile. Start and hidden entries are handled at once without using any time. The
	/// sequence is used up as it goes.
	/// </summary>
	public void ExecuteMoveSequence(GameMoveSequence moveSequence)
	{
		float displacement = Time.time - moveStartTime;
		if(displacement <= 0.0f)
			return;

		// For example, 0.25 s elapsed gives 2.5 intervals: two tiles are finished this frame and
		// the piece is drawn halfway into the third.
		float passedIntervals = displacement / timeToCrossOneTile;

		//get first tile to move
		GameTile gameTile = GetGameTileAt(moveSequence[0].Position);
		bool hidden = moveSequence[0].IsHidden;
		bool startMove = moveSequence[0].IsStartMove;

		// Lifts the piece's render queue when the tile it is entering would draw over it.
		if(pieceBeingMoved.Tile != null && gameTile._renderer.material.renderQueue > pieceBeingMoved.Tile._renderer.material.renderQueue)
		{
			pieceBeingMoved.SetRenderQueue(horizontalCells, verticalCells, gameTile.TilePosition.Column, gameTile.TilePosition.Row);
		}
		
		//while we haven't finished the displacements
		while(startMove || hidden || passedIntervals >= 1.0f)
		{
			//if this is a real visible move
			if (!hidden && !startMove)
			{
				//rebase the position and timing
				//meanly used to fake the transition between tiles, fixing the position to avoid overflow in displacement.

				//if the animation is not overriden, such as being executed by an animator like the mushroom, rebase the position freely.
				if(!pieceBeingMoved.OverrideStopAnimation())
				{
					pieceBeingMoved.transform.position = GetPieceCoordinates(gameTile, pieceBeingMoved);
					pieceBeingMoved.SetRenderQueue(horizontalCells, verticalCells, gameTile.TilePosition.Column, gameTile.TilePosition.Row);
				}
				
				//Link the game tile to the piece
				pieceBeingMoved.LinkPieceToTile(gameTile);
				
				//rebase the timming, as we have advanced a tile.
				passedIntervals --;
				// Moving the start time forward by one tile keeps the next frame's displacement
				// counting from the tile just reached.
				moveStartTime += GameBoard.timeToCrossOneTile;
				
				//rebase the starting position for interpolation
				pieceMoveStartingPosition = GetPieceCoordinates(pieceBeingMoved);
			}
			
			//trigger tile actions
			if(!hidden) gameTile.PerformTileActions(pieceBeingMoved);
			
			//request the piece to anim/move
			pieceBeingMoved.PeformMoveAction(gameTile, startMove);
			
			//remove processed tile and check if more tiles are available
			moveSequence.RemoveAt(0);
			if(moveSequence.IsValid)
			{
				//read next tile
				gameTile = GetGameTileAt(moveSequence[0].Position);
				hidden = moveSequence[0].IsHidden;
				startMove = moveSequence[0].IsStartMove;
				
				//if the piece to be operated has been changed...
				if(null != moveSequence[0].Piece && moveSequence[0].Piece != pieceBeingMoved)
				{
					SoundManager.instance.StopRollingLoop();
					pieceBeingMoved.PlayStunAnimation();
					
					//change the piece to be the new one
					pieceBeingMoved = moveSequence[0].Piece;
					pieceMoveStartingPosition = pieceBeingMoved.transform.position;
				}
			}
			else
			{
				//if the move sequence was executed completely, exit the function
				return;
			}
		}
		
		Vector3 nextPosition = GetPieceCoordinates(gameTile, pieceBeingMoved);
		
		// A coloured tile plays a one-time eat animation instead of walking. onMushroom prevents
		// it from restarting on every frame.
		if(gameTile.IsColouredTile())
		{
			if(pieceBeingMoved.onMushroom == false)
			{
				pieceBeingMoved.onMushroom = true;
				
				SoundManager.instance.StopRollingLoop();
				gameTile.overrideStateChange = true;

				// The animation name is chosen by comparing the target tile with the tile the
				// piece is currently linked to.
				if(gameTile.BoardColumn < pieceBeingMoved.Tile.BoardColumn)
				{
					pieceBeingMoved.PlayEatMove("Eat Left", gameTile);
				}
				else if(gameTile.BoardColumn > pieceBeingMoved.Tile.BoardColumn)
				{
					pieceBeingMoved.PlayEatMove("Eat Right", gameTile);
				}
				else if(gameTile.BoardRow < pieceBeingMoved.Tile.BoardRow)
				{
					pieceBeingMoved.PlayEatMove("Eat Down", gameTile);
				}
				else if(gameTile.BoardRow > pieceBeingMoved.Tile.BoardRow)
				{
					pieceBeingMoved.PlayEatMove("Eat Up", gameTile);
				}
			
			}
		}
		else
		{
			//interpolate piece transform between old and new position
			pieceBeingMoved.transform.position = Vector3.Lerp(this.pieceMoveStartingPosition, nextPosition, passedIntervals);
			
			if(gameTile.BoardColumn < pieceBeingMoved.Tile.BoardColumn)
			{
				pieceBeingMoved.PlayMoveAnimation("Walk Left");
			}
			else if(gameTile.BoardColumn > pieceBeingMoved.Tile.BoardColumn)
			{
				pieceBeingMoved.PlayMoveAnimation("Walk Right");
			}
			else if(gameTile.BoardRow < pieceBeingMoved.Tile.BoardRow)
			{
				pieceBeingMoved.PlayMoveAnimation("Walk Down");
			}
			else if(gameTile.BoardRow > pieceBeingMoved.Tile.BoardRow)
			{
				pieceBeingMoved.PlayMoveAnimation("Walk Up");
			}
		}
	}
	
	/// <summary>
	/// The undo counterpart of BeginMoveSequence. Interpolation starts from the tile where the
	/// reversed move begins.
	/// </summary>
	public void BeginUndoSequence(GameMove positionToUndoFrom)
	{
		//store time of this move in order to calculate animation
		moveStartTime = Time.time;
		
		//store reference to piece being moved
		pieceBeingMoved = positionToUndoFrom.Piece;
		pieceBeingMoved.StopAllCoroutines();

		Debug.LogWarning("BeginUndoSequence: " + pieceBeingMoved.name + " : " + pieceBeingMoved.PieceColor + " Tile: " + ((pieceBeingMoved.Tile == null) ? "null" : "set"));

		if(null != pieceBeingMoved.Tile)
		{
			Debug.Log(string.Format("Start tile {0} {1}    Back linked to {2}", pieceBeingMoved.Tile.BoardRow, pieceBeingMoved.Tile.BoardColumn, pieceBeingMoved.Tile.TilePiece));
		}

		//play rolling loop
		SoundManager.instance.PlayRollingLoop(pieceBeingMoved.PieceColor);

		//Set the starting position for the undo to be at the end tile of the reverse move
		pieceMoveStartingPosition = GetPieceCoordinates(GetGameTileAt(positionToUndoFrom.Position), positionToUndoFrom.Piece);
	}
	
	/// <summary>
	/// Same timing scheme as ExecuteMoveSequence, but the piece and tile undo actions run before
	/// the relink. Reaching the end of the sequence starts the idle animation.
	/// </summary>
	public void ExecuteUndoMoveSequence(GameMoveSequence undoSequence)
	{
		float displacement = Time.time - moveStartTime;
		if(displacement <= 0.0f)
			return;

		float passedIntervals = displacement / timeToCrossOneTile;
		
		//get first tile to move
		GameTile gameTile = GetGameTileAt(undoSequence[0].Position);
		bool hidden = undoSequence[0].IsHidden;
		bool startMove = undoSequence[0].IsStartMove;
		

		if(gameTile._renderer.material.renderQueue >= pieceBeingMoved._renderer.material.renderQueue)
		{
			pieceBeingMoved.SetRenderQueue(horizontalCells, verticalCells, gameTile.TilePosition.Column, gameTile.TilePosition.Row);
		}
		
		//while we haven't finished the displacements
		while(startMove || hidden || passedIntervals >= 1.0f)
		{
			//perform the move action
			pieceBeingMoved.UndoMoveAction(gameTile, startMove);
			
			//if this tile needs a tile type action, perform it
			if(!hidden) gameTile.UndoTileActions(pieceBeingMoved);
			
			//if this is a real visible move
			if (!hidden && !startMove)
			{
				//rebase the position and timing
				//meanly used to fake the transition between tiles, fixing the position to avoid overflow in displacement.
				Debug.Log("Relink, relerp");
				pieceBeingMoved.transform.position = GetPieceCoordinates(gameTile, pieceBeingMoved);
				pieceBeingMoved.LinkPieceToTile(gameTile);
				pieceBeingMoved.SetRenderQueue(horizontalCells, verticalCells, pieceBeingMoved.Tile.TilePosition.Column, pieceBeingMoved.Tile.TilePosition.Row);

				//rebase the timming, as we have advanced a tile.
				passedIntervals --;
				moveStartTime += GameBoard.timeToCrossOneTile;
				
				//rebase the starting position for interpolation
				pieceMoveStartingPosition = GetPieceCoordinates(pieceBeingMoved);
			}
			
			//remove processed tile and check if more tiles are available
			undoSequence.RemoveAt(0);
			if(undoSequence.IsValid)
			{
				//read next tile
				gameTile = GetGameTileAt(undoSequence[0].Position);
				Debug.Log(string.Format("Target tile {0},{1}", gameTile.TilePosition.Row, gameTile.TilePosition.Column));
				hidden = undoSequence[0].IsHidden;
				startMove = undoSequence[0].IsStartMove;
				
				//if the piece to be operated has been changed...
				if(null != undoSequence[0].Piece && undoSequence[0].Piece != pieceBeingMoved)
				{
					pieceBeingMoved = undoSequence[0].Piece;
					pieceMoveStartingPosition = pieceBeingMoved.transform.position;
				}
			}
			else
			{
				StartCoroutine(pieceBeingMoved.IdleAnimation("Left"));
				return;
			}
		}

		Vector3 nextPosition = GetPieceCoordinates(gameTile, pieceBeingMoved);

		//interpolate piece transform between old and new position
		pieceBeingMoved.transform.position = Vector3.Lerp(this.pieceMoveStartingPosition, nextPosition, passedIntervals);

		// Only balls get the directional walk animation during an undo.
		if(pieceBeingMoved.GetType() == typeof(GamePiece_Balls))
		{
			if(gameTile.BoardColumn < pieceBeingMoved.Tile.BoardColumn)
			{
				pieceBeingMoved.PlayMoveAnimation("Walk Left");
			}
			else if(gameTile.BoardColumn > pieceBeingMoved.Tile.BoardColumn)
			{
				pieceBeingMoved.PlayMoveAnimation("Walk Right");
			}
			else if(gameTile.BoardRow < pieceBeingMoved.Tile.BoardRow)
			{
				pieceBeingMoved.PlayMoveAnimation("Walk Down");
			}
			else if(gameTile.BoardRow > pieceBeingMoved.Tile.BoardRow)
			{
				pieceBeingMoved.PlayMoveAnimation("Walk Up");
			}
		}

		pieceBeingMoved.ResetPiece();
	}

	/// <summary>
	/// boardData[0] holds the horizontal and vertical offsets, boardData[1] holds the camera zoom,
	/// and every row after that is a row of tiles. Each tile cell is "Tile" or "Tile:Piece".
	/// </summary>
	public void CreateGameBoard(List<string[]> boardData)
	{
		foreach (string[] tileRow in boardData)
			foreach (var tileString in tileRow)
				Debug.LogError(tileString);

		bool refreshBase = false;

		//clear all previous tiles and pieces
		DestroyGameBoard();
		
		// Base tiles are only rebuilt when none exist. DestroyGameBoard removes them only in edit
		// mode.
		if(GameObject.FindGameObjectsWithTag("Tile Base").Length == 0) refreshBase = true;

		//column and rows count from top left tile
		verticalCells = boardData.Count - 2;
		// The column count is taken from the first tile row. Shorter rows below it would go out of
		// range.
		horizontalCells = boardData[2].Length;

		//board offset
		if(!int.TryParse(boardData[0][0], out offset))
			offset = 0;
		if(!int.TryParse(boardData[0][1], out verticalOffset))
			verticalOffset = 0;
		
		//camera zoom
		if(!float.TryParse(boardData[1][0], out cameraZoom))
			cameraZoom = 0.0f;

		//init editor board
		gameTiles = new GameTile[verticalCells, horizontalCells];

		//calculate half cell width/height
		float maxDimension = (horizontalCells + verticalCells) * 0.5f;
		float screenOffsetX = 0.0f;
		// For example, a 4x4 board gives maxDimension 4, so the board is shifted down by 1.5 tile
		// heights, which centres it vertically.
		float screenOffsetY = maxDimension*tileHeight*0.5f - tileHeight*0.5f;
		float maxCells = maxDimension*0.5f;
		if(horizontalCells > verticalCells)	screenOffsetX = -maxCells*tileWidth*0.5f + tileWidth*0.5f;
		else if(horizontalCells < verticalCells)	screenOffsetX = maxCells*tileWidth*0.5f - tileWidth*0.5f;
		
		for (int i = 0; i < verticalCells; i++)
		{
			for (int j = 0; j < horizontalCells; j++)
			{
				string tileName = null;
				string pieceName = null;
				
				//get the tile and player asset bundle names
				string[] arrayData = boardData[i + 2][j].Split(':');
				tileName = arrayData[0];
				if (2 == arrayData.Length) pieceName = arrayData[1];
				 
#region TILE_CREATION
				//tile position base
				Vector3 pos = new Vector3((j*0.5f - i*0.5f)*tileWidth + screenOffsetX,(i*0.5f + j*0.5f)*tileHeight - screenOffsetY, 0.0f);
				
				//Load tile object from asset bundle
				GameObject nextTile = Resources.Load(tileAssetsPath + tileName) as GameObject;
				nextTile = (GameObject)Instantiate(nextTile, pos, Quaternion.identity);
				
				//get the renderer to calculate the renderer queue
				Renderer r = nextTile.GetComponent<GameTile>()._renderer;
				foreach (Material m in r.materials)
					m.renderQueue = 3000 + (this.horizontalCells) + (this.verticalCells) - 2 - (i + j);

				//add the complete game tile to the game board array list
				AddTileToGameBoard(nextTile, i, j);
#endregion

#region PIECE_CREATION
				//if a piece was specified in level data, load and instantiate it with a link to the tile it resides in
				if(null != pieceName)
				{
					//init pos is defaulted to tile base and is raised by the linking function
					GameObject nextPiece = Resources.Load(pieceAssetsPath + pieceName) as GameObject;
					nextPiece = (GameObject) Instantiate(nextPiece, pos, Quaternion.identity);

					//Set piece in game board array
					nextPiece.transform.position = nextPiece.transform.position + (nextPiece.GetComponent<GamePiece>().PositionOffset * nextPiece.GetComponent<GamePiece>().spriteSize);
					GamePiece gamePiece = nextPiece.GetComponent<GamePiece>();
					gamePiece.LinkPieceToTile(gameTiles[i,j]);
					gamePiece.SetRenderQueue(horizontalCells, verticalCells, gamePiece.Tile.TilePosition.Column, gamePiece.Tile.TilePosition.Row);
				}
#endregion
				
#region BACKGROUND_CREATION
				if (refreshBase && !nextTile.name.Contains("Edge"))
				{
					// Base blocks are only placed along the first row and first column of non-edge
					// tiles.
					if (j == 0 || i == 0)
					{
						AddTileBase (j, i, screenOffsetX, screenOffsetY);
					}
				}
#endregion
			}
		}

		//special case to add a couple of more base block - these tiles fix the weird gap left out by the other tiles
		if (refreshBase)
		{
			for (int i = 0; i < verticalCells; i++)
			{
				for (int j = 0; j < horizontalCells; j++)
				{
					//if the tile is an edge
					if(gameTiles[i,j].name.Contains("Edge"))
					{
						bool reqT = false;
						bool reqR = false;

						if(i < verticalCells - 1) reqT = true;
						if(j < horizontalCells - 1) reqR = true;

						if(reqT && j != 0)
						{
							AddTileBase(j, i + 1, screenOffsetX, screenOffsetY);
						}

						//if the bottom edge and inner right tiles are edges, then we need to fill the last inner tile.
						if(reqR && reqT && !gameTiles[i + 1,j].name.Contains("Edge"))
						{
							AddTileBase(j + 1, i + 1, screenOffsetX, screenOffsetY);
						}

						if(reqR && i != 0)
						{
							AddTileBase(j + 1, i, screenOffsetX, screenOffsetY);
						}
					}
				}
			}
		}

		// Reads the level's best turn count, which the turn-limit rules in IncreaseScore use.
		BestSolutionTimeDroid();

		//setup level for play
		numberOfBallsToWin = FindObjectsOfType(typeof(GamePiece_Balls)).Length;
		
		//Set camera information after loading a level
		actualZoom = cameraZoom;
		actualZoom *= GUICustomMethods.autoResizingFloat();
		
		// A larger zoom value gives a smaller orthographic size, which means a closer view.
		Camera.main.orthographicSize = Screen.height * 0.5f - actualZoom;
		Camera.main.transform.position = defaultCamPos + new Vector3(-offset * tileWidth * 0.25f,  -verticalOffset * tileWidth * 0.25f, 0.0f);
	}

	private GameTile AddTileToGameBoard(GameObject tileObject, int row, int column)
	{
		gameTiles[row, column] = tileObject.GetComponent<GameTile>();
		gameTiles[row, column].BoardRow = row;
		gameTiles[row, column].BoardColumn = column;
		gameTiles[row, column]._renderer.material.renderQueue = 3000 + (this.horizontalCells) + (this.verticalCells) - 2 - (row + column);

		return gameTiles[row,column];
	}
	
	/// <summary>
	/// x is the column and y is the row. Base art variants are picked at random from a range that
	/// depends on the bundle. Unknown bundles use "Base 0".
	/// </summary>
	private void AddTileBase(int x, int y, float xOffset, float yOffset)
	{
		if (!gameTiles[y, x].name.Contains("Edge"))
		{
	        	int lower = 0;
	        	int upper = 0;

	        	switch(GameVariables.bundle)
	        	{
		        case 0:
		        case 3:
		            lower = 3;
		            upper = 5;
		            break;
		                
		        case 1:
		        case 4:
		            lower = 1;
		            upper = 2;
		            break;
		                
		        case 2:
		        case 5:
		            lower = 6;
		            upper = 6;
		            break;

		        default:
		        	break;
	        	}

	        	// Range is exclusive of its upper int bound, so upper + 1 includes the upper
	        	// value.
	        	int baseNumber = UnityEngine.Random.Range (lower, upper + 1);

			GameObject nextBase = Resources.Load(tileAssetsPath + string.Format("Base {0}", baseNumber)) as GameObject;

			Vector3 pos = new Vector3((x*0.5f - y*0.5f)*tileWidth + xOffset, (y*0.5f + x*0.5f)*tileHeight - yOffset, 0.0f);
			nextBase = (GameObject)Instantiate(nextBase, pos, Quaternion.identity);

			//Insert offset to bring the base all the way at the bottom of the tile
			nextBase.transform.position += nextBase.GetComponent<BasePiece>().positionOffset * Instance.tileWidth;
			nextBase.GetComponent<BasePiece>().SetRenderQueue(horizontalCells, verticalCells, x, y);
		}
	}

	public void CreateBlankGameBoard(int rows, int columns)
	{
		//Create a 2d list of string as though they have been read from a level file.
		List<string[]> boardData = new List<string[]>();

		//Add offset data
		boardData.Add(new string[]{"0", "0"});

		//Second line dedicated to camera and zoom
		boardData.Add(new string[] {"0.0"});
		
		//Row lines dedicated to tile data.
		for(int i = 0; i < rows; i ++)
		{
			//Create a row of tiles.
			string[]tiles = new string[columns];
			for(int j = 0; j < columns; j ++)
			{
				tiles[j] = BoardAssetsLookup.GetAssetName("Basic Tiles", 0);
			}
			boardData.Add(tiles);
		}

		CreateGameBoard(boardData);
	}

	//Saving/loading/deleting game boards during editing/////////////////////////
	
	public void SaveGameBoard(int boardIndex, bool saveAsNewBoard = false)
	{
		//set board id, if possible
		boardSavedIndex = boardIndex;
		
		//prepare local string
		string bufferString = this.offset.ToString() + "," + this.verticalOffset.ToString() + "|" + this.cameraZoom.ToString() + "|";
		for (int i = 0; i < verticalCells; ++i)
		{
			for (int j = 0; j < horizontalCells; ++j)
			{
				//save tile data
				bufferString += gameTiles[i, j].name.Replace("(Clone)", string.Empty);
				
				//save player data inside tile data
				if (gameTiles[i, j].TilePiece)
					bufferString += ":" + gameTiles[i, j].TilePiece.name.Replace("(Clone)", string.Empty);
				
				//next tile
				if (j < horizontalCells  - 1)
					bufferString += ",";
			}
			
			//next row
			if (i < verticalCells - 1)
				bufferString += "|";
		}
		
		//save string to local in memory collection
		if (saveAsNewBoard || boardSavedIndex >= TotalSavedGameBoards)
		{
			StreamWriter writer= File.AppendText(Application.dataPath + string.Format(dataFileName, GameVariables.bundle));
			writer.WriteLine(bufferString);
			writer.Close();
		}
		else
		{
			string[] txtLines = File.ReadAllLines(Application.dataPath + string.Format(dataFileName, GameVariables.bundle));
			txtLines[boardSavedIndex] = bufferString;
			File.WriteAllLines(Application.dataPath + string.Format(dataFileName, GameVariables.bundle), txtLines);
		}
		
		//get the new max number of saved boards
		TotalSavedGameBoards = GetTotalSavedGameBoards();
	}
	
	public void DeleteGameBoard(int boardIndexToBeDeleted)
	{
		string[] txtLines = File.ReadAllLines(Application.dataPath + string.Format(dataFileName, GameVariables.bundle));
		List<string> listString = new List<string>();
		for (int i = 0; i < txtLines.Length; i ++)
		{
			if (i != boardIndexToBeDeleted)
				listString.Add(txtLines[i]);
		}
		
		File.WriteAllLines(Application.dataPath + string.Format(dataFileName, GameVariables.bundle), listString.ToArray());
		
		//get the new max number of saved boards
		TotalSavedGameBoards = GetTotalSavedGameBoards();
	}
	
	public void LoadGameBoard(int boardIndex)
	{		
		Debug.LogError("Robin : LoadGameBoard " + boardIndex);
		
		LoadBoardDroid(boardIndex);
	}
	
	private void LoadBoardDroid(int boardIndex)
	{
		List<string[]> boardListData = new List<string[]>();
		
		string filePath = Application.streamingAssetsPath + string.Format(dataFileName, GameVariables.bundle);
		Debug.LogError("Robin : LoadBoardDroid " + filePath);
		
		string filedata = string.Empty;
		if(filePath.Contains("://"))
		{
			WWW www = new WWW(filePath);
			while(!www.isDone)
				Debug.Log("loading file... ");
			filedata = www.text;
		}
		else filedata = File.ReadAllText(filePath);
		
		char[] sep= {'\n', '\r'};
		string[] txtLines = filedata.Split(sep, System.StringSplitOptions.RemoveEmptyEntries);
		// One board a non-empty line, as GetTotalSavedGameBoards counts them.
		TotalSavedGameBoards = txtLines.Length;
		
		//2D array list to create game board
		if (boardIndex < txtLines.Length)
		{
			txtLines = txtLines[boardIndex].Split('|');
			for (int i = 0; i < txtLines.Length; ++i)
			{
				boardListData.Add(txtLines[i].Split(','));
			}
			
			boardSavedIndex = boardIndex;
			CreateGameBoard(boardListData);
		}
	}
	
	private void GetTotalBoardsDroid()
	{
		string filePath = Application.streamingAssetsPath + string.Format(dataFileName, GameVariables.bundle);
		string filedata = string.Empty;
		
		Debug.LogError("Robin : GetTotalBoardsDroid boardPath " + filePath);
		if(filePath.Contains("://"))
		{
			WWW www = new WWW(filePath);
			while(!www.isDone)
				Debug.Log("loading file...");
			filedata = www.text;
		}
		else filedata = File.ReadAllText(filePath);
		
		Debug.LogError("Robin : GetTotalBoardsDroid www " + filedata);
		
		// One board a non-empty line, whichever line endings the file has.
		string[] txtLines = filedata.Split(new char[]{'\n', '\r'}, System.StringSplitOptions.RemoveEmptyEntries);
		
		TotalSavedGameBoards = txtLines.Length;
	}
	
	private int GetTotalSavedGameBoards()
	{
		// A missing data file is created with a single default tile entry.
		if (!File.Exists(Application.dataPath + string.Format(dataFileName, GameVariables.bundle)))
		{
			FileStream fs = File.Create(Application.dataPath + string.Format(dataFileName, GameVariables.bundle));
			fs.Close();

			StreamWriter writer = File.AppendText(Application.dataPath + string.Format(dataFileName, GameVariables.bundle));
			writer.Write(BoardAssetsLookup.GetAssetName("Grass Tile 1", 0));
			writer.Close();
		}
		
		string[] txtLines = File.ReadAllLines(Application.dataPath + string.Format(dataFileName, GameVariables.bundle));
		return txtLines.Length;
	}
	
	public int GetTotalSavedGameBoardsInBundle(int bundle)
	{
		string[] txtLines = File.ReadAllLines(Application.dataPath + string.Format(dataFileName, bundle));
		return txtLines.Length - 1;
	}
	
	public void ReplaceGameObject(GameTile targetTile, string nameOfReplacementObject)
	{
		//tile replacement
		GameObject newTilePrefab = Resources.Load(tileAssetsPath + nameOfReplacementObject) as GameObject;
		if (null != newTilePrefab)
		{
			newTilePrefab = (GameObject)Instantiate(newTilePrefab, targetTile.transform.position, Quaternion.identity);
			GameTile newTile = AddTileToGameBoard(newTilePrefab, targetTile.BoardRow, targetTile.BoardColumn);
			
			//init editor board - if replaced with starting tile, the player must be linked again
			if (null != targetTile.TilePiece)
			{
				// A piece survives only if the replacement tile is a starting tile. Otherwise the
				// piece is destroyed.
				if (newTile.IsStartingTile)
				{
					targetTile.TilePiece.LinkPieceToTile(newTile);
				}
				else
				{
					GameObject.DestroyImmediate(targetTile.TilePiece.gameObject);
				}
			}
			
			GameObject.DestroyImmediate(targetTile.gameObject);
		}
		
		
		//piece replacement
		GameObject newPiecePrefab = Resources.Load(pieceAssetsPath + nameOfReplacementObject) as GameObject;
		// targetTile has already been destroyed at this point if a tile prefab with the same name
		// exists.
		if (null != newPiecePrefab && targetTile.IsStartingTile)
		{
			if (null != targetTile.TilePiece)
				DestroyImmediate(targetTile.TilePiece.gameObject);
			
			
			newPiecePrefab = (GameObject)Instantiate(newPiecePrefab, targetTile.transform.position + (newPiecePrefab.GetComponent<GamePiece>().PositionOffset * tileWidth), Quaternion.identity);
			
			GamePiece piece = newPiecePrefab.GetComponent<GamePiece>();
			piece.LinkPieceToTile(targetTile);
			piece.SetRenderQueue(horizontalCells, verticalCells, piece.Tile.TilePosition.Column, piece.Tile.TilePosition.Row);
		}

		//remove the ball from the starting position tile
		if(nameOfReplacementObject == "Clear" && null != targetTile.TilePiece)
		{
			DestroyImmediate(targetTile.TilePiece.gameObject);
		}
	}
	
	public void DestroyGameBoard()
	{
		//no game tiles created
		if (null == gameTiles)
			return;
		
		//destroy all tile elements
		foreach (GameTile t in gameTiles)
			DestroyImmediate(t.gameObject);
		
		//destroy all game pieces
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("Game Piece"))
			DestroyImmediate(obj);
		
		//destroy background tiles before generating new board
		if (GameManager.mode == GameMode.Edit)
			foreach (GameObject obj in GameObject.FindGameObjectsWithTag("Tile Base"))
				DestroyImmediate(obj);
	}
	
	//changing level of bundle///////////////////////////////////////////////////
	
	/* Changing the position of the current game board within the level pack
	 * Parameter > shift depicts the index where we want the changes, 
	 * +1 to shift down by 1
	 * -1 to shift up by 1
	 * This is mainly called when we want to shift a board posistion in editing editor
	 */
	public void ChangeGameBoardLevel(int shift)
	{
		List<string> listString = new List<string>(File.ReadAllLines(Application.dataPath + string.Format(dataFileName, GameVariables.bundle)));
		
		//get current game board data
		string currentGameBoardString = listString[GameVariables.level];
		
		//remove the current game board and place it at the specified index
		listString.RemoveAt(GameVariables.level);
		// Going past either end of the list throws.
		listString.Insert(GameVariables.level + shift, currentGameBoardString);
		
		//store to text file
		File.WriteAllLines(Application.dataPath + string.Format(dataFileName, GameVariables.bundle), listString.ToArray());
	}
	
	/* Changing the position of the current game board across level pack
	 * Parameter > shift depicts the bundle offset to move the board to, +1 for the next bundle, -1 for the previous one
	 * This is mainly called when we want to shift a board posistion in editing editor
	 */
	public void ChangeGameBoardBundle(int shift)
	{
		List<string> listString = new List<string>(File.ReadAllLines(Application.dataPath + string.Format(dataFileName, GameVariables.bundle)));
		
		//get current game board data
		string currentGameBoardString = listString[GameVariables.level];
		
		//remove the current game board and place it at the specified index
		listString.RemoveAt(GameVariables.level);
		File.WriteAllLines(Application.dataPath + string.Format(dataFileName, GameVariables.bundle), listString.ToArray());
		
		//-----------------------------------------------------------------------
		
		// A bundle with no level file yet starts empty, so the board is not lost.
		string targetPath = Application.dataPath + string.Format(dataFileName, GameVariables.bundle + shift);
		listString = new List<string>(File.Exists(targetPath) ? File.ReadAllLines(targetPath) : new string[0]);
		listString.Add(currentGameBoardString);
		
		//store to text file
		File.WriteAllLines(Application.dataPath + string.Format(dataFileName, GameVariables.bundle + shift), listString.ToArray());
	}
	
	//Changing offsets of a game level///////////////////////////////////////////
	
	public void ChangeBoardPosition(int newOffset)
	{
		//The offset - units shifted horizontally
		this.offset = newOffset;
		
		Camera.main.transform.position = defaultCamPos + new Vector3(-offset * tileWidth * 0.25f, -verticalOffset * tileWidth * 0.25f, 0.0f);
	}

	public void ChangeBoardVerticalPosition(int newOffset)
	{
		//The offset - units shifted vertically
		this.verticalOffset = newOffset;
		
		Camera.main.transform.position = defaultCamPos + new Vector3(-offset * tileWidth * 0.25f, -verticalOffset * tileWidth * 0.25f, 0.0f);
	}

	public void ChangeCameraZoom(float newZoom)
	{
		this.cameraZoom = newZoom;
		actualZoom = cameraZoom;
		actualZoom *= GUICustomMethods.autoResizingFloat();
		Camera.main.orthographicSize = Screen.height * 0.5f - actualZoom;
	}
	
	//control player's score/////////////////////////////////////////////////////
	
	public void IncreaseScore()
	{
		Score ++;

		// A minTurns value of 0 means no best time is known, which turns off every turn-limit rule
		// below.
		var minTurns = bestSolutionTime;

		//if the player goes over the limit of moves, then lose
		if(!inSolverMode && numberOfBallsToWin > Score && GameManager.Instance.turns >= minTurns+2 && minTurns!=0)
		{
			string eventName = "Level Lost Due To Turn Limit";
			
			var properties = new Dictionary<string, string>();
			properties.Add("Bundle", GameVariables.bundle.ToString());
			properties.Add("Level", string.Format("B{0} L{1}", GameVariables.bundle.ToString(), GameVariables.level.ToString()));
			FlurryBinding.logEventWithParameters(eventName, properties, false);
			
			IsPlayerLossDueToTurnLimit = true;
			DoPlayerLoss();
		}
		else if (numberOfBallsToWin == Score)
		{
			// Finishing at or under the best turn count is a perfect win. Finishing on exactly
			// best + 1 is a pass. Anything beyond that is a loss.
			if(inSolverMode || minTurns==0 || GameManager.Instance.turns <= minTurns)
			{
				Debug.Log("Robin : 1 inSolverMode || (bestTime == 0 || GameManager.Instance.turns <= bestTime)");
				P31Prefs.setBool(string.Format("B{0} L{1} Perfect", GameVariables.bundle, GameVariables.level), true);
				Debug.Log("Robin : 2 inSolverMode || (bestTime == 0 || GameManager.Instance.turns <= bestTime)");
				IsPlayerPerfectWin = true;
				Debug.Log("Robin : 3 inSolverMode || (bestTime == 0 || GameManager.Instance.turns <= bestTime)");
				DoPlayerWin();
				Debug.Log("Robin : 4 inSolverMode || (bestTime == 0 || GameManager.Instance.turns <= bestTime)");
			}
			else
			{
				//if they went over turn limit by one trun, then give them a pass.
				if(GameManager.Instance.turns == minTurns+1)
				{
					IsPlayerPerfectWin = false;
					DoPlayerPass();
				}
				else
				{
					string eventName = "Level Lost Due To Turn Limit";
					
					var properties = new Dictionary<string, string>();
					properties.Add("Bundle", GameVariables.bundle.ToString());
					properties.Add("Level", string.Format("B{0} L{1}", GameVariables.bundle.ToString(), GameVariables.level.ToString()));
					FlurryBinding.logEventWithParameters(eventName, properties, false);
					
					IsPlayerLossDueToTurnLimit = true;
					DoPlayerLoss();
				}
			}
		}
	}
	
	public void DecreaseScore()
	{
		//undo the win state if the player had collected all balls
		if (numberOfBallsToWin == Score)
		{
			UndoPlayerWin();
		}
		Score --;
	}
	
	//Win/Loss conditions////////////////////////////////////////////////////////
	
	public void DoPlayerLoss()
	{
		this.IsPlayerLoss = true;
		
		if (!inSolverMode)
		{
			if(FlurryHandler.instance != null)
				FlurryHandler.instance.IncreaseLostCount();
			
			string reason = IsPlayerLossDueToTurnLimit ? "Turn Limit Reached" : "Wrong Move";
			
			string eventName = "Level Lost";
			var properties = new Dictionary<string, string>();
			properties.Add("Bundle", GameVariables.bundle.ToString());
			properties.Add("Level", string.Format("B{0} L{1}", GameVariables.bundle.ToString(), GameVariables.level.ToString()));
			properties.Add("Reason for losing", reason);

			FlurryBinding.logEventWithParameters(eventName, properties, false);

			StartCoroutine(GameManager.Instance.GameOverPanelAnimation());
		}
	}
	
	public void UndoPlayerLoss()
	{
		this.IsPlayerLoss = false;
	}
	
	public void DoPlayerPass()
	{
		this.IsPlayerWin = true;
		if(FlurryHandler.instance != null && FlurryHandler.instance.isTracking==true)
		{
			FlurryHandler.instance.EndLevelTracking(false);
		}
		GameVariables.flashHintsButtonCounter = 0;

		string eventName = "Level Passed";
		
		var properties = new Dictionary<string, string>();
		properties.Add("Bundle", GameVariables.bundle.ToString());
		properties.Add("Level", string.Format("B{0} L{1}", GameVariables.bundle.ToString(), GameVariables.level.ToString()));
		
		FlurryBinding.logEventWithParameters(eventName, properties, false);

		UnlockNextLevel(false);
		StartCoroutine(GameManager.Instance.GameOverPanelAnimation());
	}
	
	//WARNING !! THE STATES DO NOT REMOVE THE EXECUTED MOVES FROM THE UNDO DYNAMIC ARRAY !!
	private void DoPlayerWin()
	{
		Debug.Log("Robin : DoPlayerWin" + " inSolverMode="+ inSolverMode);
		this.IsPlayerWin = true;
		if (!inSolverMode)
		{
			if(FlurryHandler.instance != null && FlurryHandler.instance.isTracking==true)
			{
				FlurryHandler.instance.EndLevelTracking(true);
			}

			string eventName = "Level Won";
			
			var properties = new Dictionary<string, string>();
			properties.Add("Bundle", GameVariables.bundle.ToString());
			properties.Add("Level", string.Format("B{0} L{1}", GameVariables.bundle.ToString(), GameVariables.level.ToString()));
			
			FlurryBinding.logEventWithParameters(eventName, properties, false);

			GameVariables.flashHintsButtonCounter = 0;
			UnlockNextLevel(true);
			
			StartCoroutine(GameManager.Instance.GameOverPanelAnimation());
		}
	}

	private void UnlockNextLevel(bool perfect)
	{
		string completeCondition = perfect ? "Perfect" : "Passed";
		
		int allowedLevel = P31Prefs.getInt(string.Format("LevelsUnlocked{0}", GameVariables.bundle));
		
		//update undlocked levels
		if(allowedLevel <= GameVariables.level + 1)
		{
			//Uplock the next level
			allowedLevel = GameVariables.level + 2;
			
			string eventName = "Level Unlocked";
			
			var properties = new Dictionary<string, string>();
			properties.Add("Bundle", GameVariables.bundle.ToString());
			properties.Add("Level", string.Format("B{0} L{1}", GameVariables.bundle.ToString(), (GameVariables.level + 1)));
			properties.Add("Complete Condition", completeCondition);
			
			FlurryBinding.logEventWithParameters(eventName, properties, false);
			
			P31Prefs.setInt(string.Format("LevelsUnlocked{0}", GameVariables.bundle), allowedLevel);
		}
	}
	
	//WARNING !! THE STATES DO NOT REMOVE THE EXECUTED MOVES FROM THE UNDO DYNAMIC ARRAY !!
	private void UndoPlayerWin()
	{
		this.IsPlayerWin = false;
	}
	
//-----------------RED HIGHTLIGHT -----------------
	public void ApplyTileHighlight(GamePosition position)
	{
		GetGameTileAt(position).ApplyHighlight();
	}
	
	public void RemoveTileHighlight(GamePosition position)
	{
		GetGameTileAt(position).RemoveHighlight();
	}
	
	public void ApplyHintHighlight(GamePosition position)
	{
		GetGameTileAt(position).ApplyHintHighlight();
	}
	
	public void RemoveHintHighlight(GamePosition position)
	{
		GetGameTileAt(position).RemoveHintHighlight();
	}

//-----------------------SETUP ---------------

	void Awake()
	{
		this.defaultCamPos = Camera.main.transform.position;
		_instances ++;
		
		//if instance is already set, destroy this clone
		if (_instances > 1)
		{
			DestroyImmediate(gameObject);
			return;
		}

		_instance = this;

		Initialise();
	}

	void OnDestroy()
	{
		_instances --;
		
		if (_instances == 0)
			_instance = null;
	}

	public void Initialise()
	{
		// This scales the fields themselves, so calling Initialise again scales them a second
		// time.
		this.tileWidth *= GUICustomMethods.autoResizingFloat();
		this.tileHeight *= GUICustomMethods.autoResizingFloat();
		
		//init GameBoard
		GetTotalBoardsDroid();
	}

//---------------------- HINT -----------------

	public bool CheckValidHintMove(int turn, GamePosition position, MoveDirection direction)
	{
		// Turns at or past hintsEnabledOnThisLevel, or when no solution has been loaded, accept
		// any move. Turns inside the hinted range must match the solution's position and
		// direction.
		if(solution!=null && turn < GameManager.Instance.hintsEnabledOnThisLevel)
		{
			if(turn < solution.Count)
			{
				Solution c = solution[turn];
				
				if(c.position.isEqual(position) == true)
				{
					if(solution[turn].direction == direction)
					{}
					else return false;
				}
				else return false;
			}
			else
			{
				return false;
			}	
		}
		return true;
	}

	public struct Solution
	{
		public GamePosition position;
		public MoveDirection direction;
		
		public Solution (GamePosition position, MoveDirection direction)
		{
			this.position = position;
			this.direction = direction;
		}
	}

	public void ShowHint(int turn)
	{
		if(turn < GameManager.Instance.hintsEnabledOnThisLevel)
		{
			if(solution==null)
			{
				this.LoadSolution();
			}
			RemoveHint();
			
			StartCoroutine(ShowHintDroid(turn));
		}
	}
	
	private IEnumerator ShowHintDroid(int turn)
	{
		//staging 1
		while(solution == null)
			yield return null;

		yield return null;

		//staging 2
		hintSequence = FindMovementPathFromTileForDirection(solution[turn].position, solution[turn].direction);

		// Arrows are placed from the end of the path back to the start. Start entries, hidden
		// middle steps and pushed pieces are skipped, and only one arrow is placed per tile.
		for(int i = hintSequence.Count - 1 ; i >= 0 ; --i)
		{
			if(hintSequence[i].IsStartMove || hintSequence[i].IsHidden && !hintSequence[i].IsEndMove || hintSequence[i].Piece != hintSequence[0].Piece)
				continue;

			string name = null;

			if(hintSequence[i].IsEndMove)
			{
				// The isometric view turns board directions into screen diagonals: Up is NW, Down
				// is SE, Right is NE, Left is SW.
				switch(solution[turn].direction)
				{
				case MoveDirection.Up:
					name = "Arrow NW";
					break;
				case MoveDirection.Down:
					name = "Arrow SE";
					break;
				case MoveDirection.Right:
					name = "Arrow NE";
					break;
				case MoveDirection.Left:
					name = "Arrow SW";
					break;
				}
			}
			else
			{
				name = (solution[turn].direction == MoveDirection.Up || solution[turn].direction == MoveDirection.Down) ? "Arrow Tail NWSE" : "Arrow Tail SWNE";
			}
			
			//if a piece hasn't be instantiated on that tile, do so now
			if(!hintIndicators.Any(p => p.row == hintSequence[i].Position.Row && p.column == hintSequence[i].Position.Column))
			{
				GameObject go = (GameObject)Instantiate(Resources.Load(arrowAssetsPath + name));
				hintIndicators.Add(go.GetComponent<MoveIndicator>());
				
				//set the position of this game object to be the board position
				hintIndicators.Last().SetPosition(hintSequence[i].Position.Row, hintSequence[i].Position.Column);
			}
		}
	}
	
	public void RemoveHint()
	{
		//remove all the line tiles to be revealed.
		if(hintSequence != null)
		{
			while(hintIndicators.Count != 0)
			{
				Destroy(hintIndicators[0].gameObject);
				hintIndicators.RemoveAt(0);
			}
		}

		hintSequence = null;
	}
}
