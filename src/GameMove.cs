/// <summary>
/// One step of a piece's path: the tile it reaches, its flags and whether it is hidden (a step that
/// is not shown and links no tile, such as the step into a stone and back).
/// </summary>
public class GameMove
{
	public GameMove(GamePosition position, MoveFlags moveFlags, GamePiece piece, bool isHidden = false)
	{
		Position = position;
		MoveFlags = moveFlags;
		Piece = piece;
		IsHidden = isHidden;
	}
	
	public GamePosition Position { get; private set; }
	
	public MoveFlags MoveFlags { get; set; }
	
	public GamePiece Piece { get; private set; }
	
	public bool IsHidden { get; private set; }
	
	public bool IsStartMove
	{
		get { return (MoveFlags & MoveFlags.StartPosition) != 0; }
	}
	
	public bool IsEndMove
	{
		get { return (MoveFlags & MoveFlags.EndPosition) != 0; }
	}
}
