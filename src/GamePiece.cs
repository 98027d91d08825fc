using UnityEngine;
using System.Collections;

/// <summary>
/// A piece standing on a game tile, drawn as a billboard. The balls, the rolling stone and the
/// breakable block derive from it; a plain GamePiece is a tree, which blocks every move.
/// The link with its tile is two way: Tile here and TilePiece on the tile.
/// </summary>
public class GamePiece : MonoBehaviour
{
	[SerializeField]
	public GameColours color = GameColours.Gray;
	[SerializeField]
	protected bool isUsableByPlayer = false;
	[SerializeField]
	protected Vector3 positionOffset;
	
	//BillboardSettings
	public float spriteSize = 128f;
	public float sizeMultiplier = 1f;
	public AnimData[] animations = new AnimData[0];
	
	[HideInInspector]
	public Renderer _renderer;
	[HideInInspector]
	public bool onMushroom = false;
	
	protected MeshFilter filter;
	protected Mesh billboard;
	protected int frameCount = 0;
	protected float lastFrameTime = 0f;
	private int moveCount = 0;
	
	void Awake()
	{
		Initialize();
	}
	
	#region Properties
	/// <summary>
	/// The tile the piece stands on, or null once it has left the board (eaten, burned, broken).
	/// </summary>
	public GameTile Tile { get; private set; }
	
	/// <summary>
	/// The tile the piece was last unlinked from; the solver saves it for pieces off the board.
	/// </summary>
	public GameTile UnlinkedTile { get; private set; }
	
	public GameColours PieceColor
	{
		get { return color; }
	}
	
	public bool IsUsableByPlayer { get; set; }
	
	/// <summary>
	/// Steps taken in the move being searched; stones and blocks let a piece through after one.
	/// </summary>
	public int MoveCount
	{
		get { return moveCount; }
	}
	
	/// <summary>
	/// Where the piece sits above its tile's position, in units of spriteSize.
	/// </summary>
	public Vector3 PositionOffset
	{
		get { return positionOffset; }
	}
	#endregion
	
	#region Initialization
	/// <summary>
	/// Builds the billboard quad, scaled like the tiles to the screen.
	/// </summary>
	public virtual void Initialize()
	{
		spriteSize = spriteSize * GUICustomMethods.autoResizingFloat();
		sizeMultiplier = sizeMultiplier * GUICustomMethods.autoResizingFloat();
		IsUsableByPlayer = isUsableByPlayer;
		
		billboard = new Mesh();
		filter = GetComponent<MeshFilter>();
		filter.mesh = billboard;
		billboard.name = "Billboard";
		billboard.vertices = new[]
		{
			new Vector3(-0.5f, -0.5f, 0f),	//bottom left
			new Vector3(-0.5f,  0.5f, 0f),	//top left
			new Vector3( 0.5f,  0.5f, 0f),	//top right
			new Vector3( 0.5f, -0.5f, 0f)	//bottom right
		};
		billboard.uv = new[] {
			new Vector2(0f, 0f),
			new Vector2(0f, 1f),
			new Vector2(1f, 1f),
			new Vector2(1f, 0f)};
		billboard.triangles = new[] {0,1,2,2,3,0};
		
		billboard.RecalculateNormals();
		billboard.RecalculateBounds();
		billboard.Optimize();
		
		transform.localScale = new Vector3(spriteSize, spriteSize, spriteSize);
		_renderer = renderer;
	}
	#endregion
	
	#region Tile Link
	public void LinkPieceToTile(GameTile tile)
	{
		if (tile != Tile)
			UnlinkPieceFromTile();
		Tile = tile;
		if (null != tile)
			tile.TilePiece = this;
	}
	
	public void UnlinkPieceFromTile()
	{
		if (null == Tile)
			return;
		if (Tile.TilePiece == this)
			Tile.TilePiece = null;
		UnlinkedTile = Tile;
		Tile = null;
	}
	#endregion
	
	#region Display
	/// <summary>
	/// Puts the piece back in play: drawn again and, for a ball, usable by the player.
	/// </summary>
	public void Show()
	{
		_renderer.enabled = true;
		IsUsableByPlayer = isUsableByPlayer;
	}
	
	public void Hide()
	{
		_renderer.enabled = false;
	}
	
	/// <summary>
	/// The same order as the tiles and bases: a larger X+Y draws earlier.
	/// </summary>
	public void SetRenderQueue(int columns, int rows, int X, int Y)
	{
		_renderer.material.renderQueue = 3000 + columns + rows - 2 - (X+Y);
	}
	
	public void SetRenderEnableMask(bool enable)
	{
		_renderer.enabled = enable;
	}
	
	public void ApplyHighlight()
	{
		_renderer.material.color += new Color(0.2f, 0.2f, 0.2f, 0f);
	}
	
	public void RemoveHighlight()
	{
		_renderer.material.color -= new Color(0.2f, 0.2f, 0.2f, 0f);
	}
	
	public void ApplyHintHighlight()
	{
		_renderer.material.color += Color.magenta;
	}
	
	public void RemoveHintHighlight()
	{
		_renderer.material.color -= Color.magenta;
	}
	#endregion
	
	#region Move Count
	public void IncreaseMoveCount()
	{
		moveCount++;
	}
	
	public void ResetMoveCount()
	{
		moveCount = 0;
	}
	#endregion
	
	#region Game Logic
	public virtual GamePosition GetMoveStartPosition()
	{
		return Tile.TilePosition;
	}
	
	/// <summary>
	/// The direction a piece entering this piece's tile leaves by; null when this piece does not
	/// redirect it.
	/// </summary>
	public virtual GameDirection FindExitDirection(GameDirection entryDirection, GamePiece movingPiece)
	{
		return null;
	}
	
	public virtual bool IsBlockingPiece(GamePiece pieceThatIsMoving)
	{
		return true;
	}
	
	public virtual void PeformMoveAction(GameTile tileAtPosition, bool isStartingMove)
	{
	}
	
	public virtual void UndoMoveAction(GameTile tileAtPosition, bool wasStartingMove)
	{
	}
	
	public virtual void PerformCollisionAction(GamePiece pieceThatIsMoving)
	{
	}
	
	public virtual void UndoCollisionAction(GamePiece pieceThatIsMoving)
	{
	}
	#endregion
	
	#region Animation
	public virtual void PlayMoveAnimation(string AnimName)
	{
	}
	
	public virtual void PlayDeathAnimation()
	{
	}
	
	public virtual void PlayBurnAnimation()
	{
	}
	
	public virtual void PlayFlyAnimation()
	{
	}
	
	public virtual void PlayStunAnimation()
	{
	}
	
	public virtual void PlayEatMove(string AnimName, GameTile targetPosition)
	{
	}
	
	/// <summary>
	/// How long the named animation takes; pieces without animations take none.
	/// </summary>
	public virtual float GetAnimationWaitTime(string AnimName)
	{
		return 0f;
	}
	
	public virtual bool OverrideStopAnimation()
	{
		return false;
	}
	
	public virtual void ResetPiece()
	{
	}
	
	public virtual IEnumerator IdleAnimation(string direction)
	{
		yield break;
	}
	#endregion
}
