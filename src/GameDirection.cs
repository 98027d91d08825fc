public class GameDirection
{
    /// <summary>
    /// Indexed by the integer value of a MoveDirection, so the entry order must follow the enum's
    /// numeric values. Value 0 maps to None, 1 to Down, 2 to Left, 3 to Up and 4 to Right.
    /// </summary>
    private static readonly MoveDirection[] _reversalLookup = new MoveDirection[]
    {
        MoveDirection.None, 
        MoveDirection.Down, 
        MoveDirection.Left, 
        MoveDirection.Up,
        MoveDirection.Right,
    };
    
    /// <summary>
    /// The isHidden argument sets only the IsHidden property. It does not touch the IsHidden bit in
    /// moveFlags.
    /// </summary>
    public GameDirection(MoveDirection direction, MoveFlags moveFlags, GamePiece piece = null, bool isHidden = false)
    {
        Direction = direction;
        IsHidden = isHidden;
        Piece = piece;
        MoveFlags = moveFlags;
    }

    /// <summary>
    /// The direction of this move
    /// </summary>
    public MoveDirection Direction { get; private set; }

    /// <summary>
    /// A collection of flags that describe this move
    /// </summary>
    public MoveFlags MoveFlags { get; set; }

    /// <summary>
    /// Is this a hidden move
    /// </summary>
    public bool IsHidden { get; private set; }

    /// <summary>
    /// The game piece causing this move
    /// </summary>
    public GamePiece Piece { get; private set; }

    /// <summary>
    /// Is this the starting move for this direction
    /// </summary>
    public bool IsStart
    {
        get { return (MoveFlags & MoveFlags.StartPosition) != 0; }
        set
        {
            // Clearing keeps only EndPosition and IsHidden, so any other flag set on this move is
            // also cleared.
            if (value)
                MoveFlags |= MoveFlags.StartPosition;
            else
                MoveFlags &= MoveFlags.EndPosition | MoveFlags.IsHidden;
        }
    }

    /// <summary>
    /// Is this the end move for this direction
    /// </summary>
    public bool IsEnd
    {
        get { return (MoveFlags & MoveFlags.EndPosition) != 0; }
        set
        {
            // Clearing keeps only StartPosition and IsHidden, so any other flag set on this move
            // is also cleared.
            if (value)
                MoveFlags |= MoveFlags.EndPosition;
            else
                MoveFlags &= MoveFlags.StartPosition | MoveFlags.IsHidden;
        }
    }

    /// <summary>
    /// Has this move been disabled
    /// </summary>
    public bool IsNone
    {
        get { return MoveDirection.None == Direction; }
    }

    /// <summary>
    /// Flip's a direction to it's opposite
    /// </summary>
    /// <param name="direction"></param>
    public static MoveDirection ReverseMoveDirection(MoveDirection direction)
    {
        // A value outside 0..4 throws IndexOutOfRangeException. None reverses to None.
        return _reversalLookup[(int) direction];
    }
}
