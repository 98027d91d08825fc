using System;
using UnityEngine;

/// <summary>
/// This is the main tile type that makes up the game.
/// Each tile has actions that trigger  when passed/landed on.
/// They also have a texture and display they can also use.
/// </summary>
[Serializable]
public class GameTile : MonoBehaviour {
	/// <summary>
	/// Gets or sets the property for the piece on it.
	/// but this should likely only be called by the GamePiece
	/// as it's a two way link.
	/// </summary>
	/// <value>The tile piece.</value>
	public GamePiece TilePiece { get; set; }
	
	//Set by Game Board
	protected int boardRow;
	protected int boardColumn;
	[HideInInspector]
	public Renderer _renderer;
	[HideInInspector]
	public bool overrideStateChange = false;
	
	
	//BillboardSetttings
	public float billboardWidth = 1f;
	public float billboardHeight = 1f;
	public float spriteSize = 128f;
	public int spriteSheetRows = 1;
	public int spriteSheetColumns = 1;
	
	//Gamelogic Settings
	[SerializeField]
	public bool isBlockingTile;	
	[SerializeField]
	protected bool isStoppingTile;	
	[SerializeField]
	protected bool isStartingTile;	
	
	protected MeshFilter filter;
	protected Mesh billboard;
	[HideInInspector]
    public int renderQueue = 3000;

	void Awake()
	{
		Initialize();
	}
	
	#region Properties

	public int BoardRow
	{
		get { return boardRow; }
		set { boardRow = value; }
	}
	
	public int BoardColumn
	{
		get { return boardColumn; }
		set { boardColumn = value; }
	}
	
	public bool IsStoppingTile
	{
		get {return isStoppingTile;}
	}
	
	public bool IsStartingTile 
	{ 
		get { return isStartingTile; }
	}
	
	public GamePosition TilePosition
	{
		get { return new GamePosition(BoardRow, BoardColumn); }
	}
	#endregion
	
	#region Initialization
	/// <summary>
	/// Prepares the Tile to be used within the game board.
	/// </summary>
	public virtual void Initialize()
	{
		// Scales spriteSize by the screen-resize factor, then uses it as the uniform local scale.
		spriteSize = spriteSize*GUICustomMethods.autoResizingFloat();
		//Create the sprite mesh
		billboard = new Mesh ();
		filter = GetComponent<MeshFilter> ();
		filter.mesh = billboard;
		billboard.name = "Billboard";									
		billboard.vertices = new[]											
		{																				
				new Vector3( - billboardWidth * 0.5f, - billboardHeight * 0.5f, 0f),	//bottom left
				new Vector3( - billboardWidth * 0.5f,   billboardHeight * 0.5f, 0f),	//top left
				new Vector3(   billboardWidth * 0.5f,   billboardHeight * 0.5f, 0f),	//top right
				new Vector3(   billboardWidth * 0.5f, - billboardHeight * 0.5f, 0f)	//bottom right
			};
		// UVs select the top-left cell of the sprite sheet; with 2 rows and 2 columns, u spans
		// 0..0.5 and v spans 0.5..1.
		billboard.uv = new[] {
			new Vector2( 0, 1 - ( 1f / spriteSheetRows)),				//bottom left
			new Vector2( 0, 1),							 				//top left
			new Vector2( 1f / spriteSheetColumns, 1),							//top right
			new Vector2( 1f / spriteSheetColumns , 1 - ( 1f / spriteSheetRows))};	//bottom right
		billboard.triangles = new[] {0,1,2,2,3,0};
		
		billboard.RecalculateNormals();
		billboard.RecalculateBounds();
		billboard.Optimize ();									//Mesh is done
		
		transform.localScale = new Vector3(spriteSize,spriteSize,spriteSize);
		// Caches the renderer for subclasses, which read _renderer after base.Initialize.
		_renderer = renderer;
		
		//Now create the collider mesh
		Mesh _collider = new Mesh();
		_collider.name = "Tile Collider";
		// tileHeight is in world units; dividing it by spriteSize converts it to the mesh's local
		// units, because the object is scaled by spriteSize.
		float hAdjust = GameBoard.Instance.tileHeight / spriteSize;
		// Diamond-shaped collider over the bottom part of the billboard, so clicks hit the tile's
		// footprint rather than the whole sprite.
		_collider.vertices = new[]
		{
			new Vector3(                     0f, -0.5f + hAdjust ,  0f),
			new Vector3( billboardWidth * 0.5f, -0.5f + hAdjust*0.5f, 0f),
			new Vector3(                    0f, -billboardHeight * 0.5f ,  0f),
			new Vector3(-billboardWidth * 0.5f, -0.5f + hAdjust*0.5f, 0f),
		};
        
        _collider.triangles = new[] { 1, 2, 0, 2, 3, 0 };
        _collider.RecalculateNormals();
        _collider.RecalculateBounds();
        _collider.Optimize();

        MeshCollider mc = gameObject.AddComponent<MeshCollider>();
        mc.sharedMesh   = _collider;
	}
	#endregion
	
	#region Game Logic
	public virtual bool IsBlockingTile(GamePiece movingPiece)
	{
        Debug.Log("CHECKING IS IF BLOCKING ON TILE");
		// A tile blocks a move when it is flagged blocking or when its occupying piece blocks this
		// mover.
		return isBlockingTile || 
			( null != TilePiece && TilePiece.IsBlockingPiece(movingPiece));
	}
	
	/// <summary>
	/// Gets whether or not a move only happens from an intervening move.
	/// </summary>
	/// <returns><c>true</c>, if a move through this tile does
	/// not get blocked by a piece but still needs a second move to
	/// activate. <c>false</c> otherwise.</returns>
	public virtual bool NeedsHiddenMoveToEnter(GamePiece movingPiece)
	{
		return (null != TilePiece && ! TilePiece.IsBlockingPiece(movingPiece));
	}
	
	/// <summary>
	/// Performs any actions when the tile is entered
	/// or any piece should reasonably react
	/// </summary>
	public virtual void PerformTileActions(GamePiece pieceThatIsMoving)
	{
		if(null != TilePiece)
		{
			TilePiece.PerformCollisionAction(pieceThatIsMoving);
		}
	}

    public virtual void PerformTileActions(){} 

   
	/// <summary>
	/// UndoTile MOVE
	/// </summary>
	/// <returns></returns>
	public virtual void UndoTileActions(GamePiece piece)
	{
		Debug.Log("Undo base tile "+TilePosition.Row+" "+TilePosition.Column);
		if(null != TilePiece)
		{
			TilePiece.UndoCollisionAction(piece);
		}
	} 
	#endregion	
	
	#region HighLighting
	public virtual void ApplyHighlight()
	{
		// Highlights add to the material colour and removal subtracts the same amount, so each
		// Apply must be paired with exactly one Remove. Subtraction does not restore a channel
		// that was clamped at 1 when the colour was added.
		renderer.material.color += new Color(0.2f, 0.2f, 0.2f,0f);
		
		if(null != TilePiece)
		{
			TilePiece.ApplyHighlight();
		}
	}
	
	public virtual void RemoveHighlight()
	{
		renderer.material.color -= new Color(0.2f, 0.2f, 0.2f,0f);
		
		if(null != TilePiece)
		{
			TilePiece.RemoveHighlight();
		}
	}
	
	public virtual void ApplyHintHighlight()
	{
		renderer.material.color += Color.magenta;
		if(null != TilePiece)
		{
			TilePiece.ApplyHintHighlight();
		}
	}
	
	public virtual void RemoveHintHighlight()
	{
		renderer.material.color -= Color.magenta;
		
		if(null != TilePiece)
		{
			TilePiece.RemoveHintHighlight();
		}
	}	
	#endregion
	
	#region Pass Through MEthods
	/// <summary>
	/// Gets the direction an entering piece should use to leave the tile.
	/// </summary>
	/// <returns>The exit direction.</returns>
	/// <param name="entryDirection">Entry direction.</param>
	/// <param name="movingPiece">Moving piece.</param>
	public virtual GameDirection FindExitDirection(GameDirection entryDirection, GamePiece movingPiece)
	{
		// An exit direction from the occupying piece takes priority. Otherwise a stopping tile
		// returns null to halt the move, and any other tile lets the piece continue straight.
		if(null != TilePiece)
		{
			GameDirection exitDirection = TilePiece.FindExitDirection(entryDirection, movingPiece);
			if(exitDirection != null)
				return exitDirection;
		}
		
		if(isStoppingTile)
			return null;
		
		return entryDirection;
	}
	#endregion
	
	#region Utility Methods
	public virtual bool IsColouredTile()
	{
		return false;
	}

	public virtual void ChangeTexture(  )
	{
		
	}	
	#endregion
}
