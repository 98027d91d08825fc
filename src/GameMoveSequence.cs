using System.Collections.Generic;

/// <summary>
/// The moves of one turn: the path of the piece the player moved, followed by the path of every
/// piece it set moving, each path beginning with a start move.
/// </summary>
public class GameMoveSequence : List<GameMove>
{
	public bool IsValid
	{
		get { return Count != 0; }
	}
	
	/// <summary>
	/// The sequence that plays this turn back: the last piece moved goes back first, each path is
	/// reversed so its end becomes its start, and the moved piece ends on start. Hidden steps stay
	/// hidden.
	/// </summary>
	public GameMoveSequence CreateUndo(GamePosition start)
	{
		List<List<GameMove>> paths = new List<List<GameMove>>();
		foreach (GameMove move in this)
		{
			if (move.IsStartMove || paths.Count == 0)
				paths.Add(new List<GameMove>());
			paths[paths.Count - 1].Add(move);
		}
		
		GameMoveSequence undo = new GameMoveSequence();
		for (int p = paths.Count - 1; p >= 0; p--)
		{
			List<GameMove> path = paths[p];
			for (int i = path.Count - 1; i >= 0; i--)
			{
				MoveFlags flags = MoveFlags.None;
				if (i == path.Count - 1)
					flags |= MoveFlags.StartPosition;
				if (i == 0)
					flags |= MoveFlags.EndPosition;
				GamePosition position = (p == 0 && i == 0) ? start : path[i].Position;
				undo.Add(new GameMove(position, flags, path[i].Piece, path[i].IsHidden));
			}
		}
		return undo;
	}
}
