/*
 * Immutable row/column board coordinate compared by value; MoveResult yields neighbouring
 * coordinates, which IsValid checks against board bounds.
 */
using UnityEngine;

public struct GamePosition {
	private readonly int x, y;

	/// <summary>
	/// Arguments are row then column, while the fields store column in x and row in y.
	/// </summary>
	public GamePosition (int row, int column)
	{
		this.x = column;
		this.y = row;
	}

	public int Row{
		get{return y;}
	}
	public int Column{
		get{return x;}
	}

	/// <summary>
	/// Up adds one to the row and Down subtracts one, with no bounds check. Unknown directions
	/// return the same position.
	/// </summary>
	public GamePosition MoveResult(GameDirection direction){
		switch (direction.Direction) {
		case MoveDirection.Up:	return new GamePosition(y + 1, x );
		case MoveDirection.Right:	return new GamePosition(y, x + 1);
		case MoveDirection.Down:	return new GamePosition(y - 1, x);
		case MoveDirection.Left:	return new GamePosition(y, x - 1);
		default:	return this;
		}
	}

	public bool IsValid(){
		// Board size comes from GameBoard.Instance, so that instance must exist before this
		// overload runs.
		return IsValid (GameBoard.Instance.HorizontalCells , GameBoard.Instance.VerticalCells);}

	public bool IsValid(int boardWidth , int boardHeight){
		// Upper bounds are exclusive: on a 4-wide board, only columns 0 to 3 pass.
		return x >= 0 && x<boardWidth && y>=0 && y < boardHeight ;
	}

	public bool isEqual(GamePosition b)
	{
		if (Column == b.Column && Row == b.Row)
			return true;
		else
			return false;
	}
	
	public override string ToString ()
	{
		return Row + "," + Column;
	}

	public override bool  Equals (object obj)
	{
	
		if (!(obj is GamePosition))
			return false;
		else
			return Equals((GamePosition)obj);
	}

	public bool Equals(GamePosition obj){
		if (obj.x == this.x && obj.y == this.y)
			return true;
		else
			return false;
	}

	public override int GetHashCode ()
	{
		// Row 1, column 2 and row 2, column 1 both hash to 3; Equals still tells them apart.
		return x ^ y;
	}

	public static bool operator ==(GamePosition a ,GamePosition b)
	{
		return a.Equals (b);
	}

	public static bool operator !=(GamePosition a ,GamePosition b)
	{
		return !a.Equals (b);
	}
}
