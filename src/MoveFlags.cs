/// <summary>
/// Flags of a move or a direction. A direction flagged with any MoveAction bit ends the path of the
/// piece it is handed to, as the answer of a stone or a breakable block does.
/// </summary>
[System.Flags]
public enum MoveFlags
{
	None = 0,
	StartPosition = 1,
	EndPosition = 2,
	IsHidden = 4,
	MoveAction = EndPosition
}
