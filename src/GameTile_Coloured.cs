/*
 * A board tile with a colour that scores when the piece on it matches that colour and causes a
 * player loss when it doesn't. It reshapes the inherited billboard mesh and tracks a "look" (main,
 * bad or rotten) plus an eaten flag, encoded only by which of six textures is currently on the
 * material. ChangeTexture and UseEatenTexture move a base texture to its eaten twin.
 * UndoTileActions reverses the board effects and returns the texture to its base form.
 */
using UnityEngine;

public class GameTile_Coloured : GameTile {
	
	[SerializeField]
	public GameColours color;
	public Texture mainTexure;
	public Texture eatenTexture;
	public Texture badTexture;
	public Texture badEatenTexture;
	public Texture rottenTexture;
	public Texture rottenEatenTexture;

	/// <summary>
	/// Only the vertex positions are replaced; the UVs and triangles set by the base class stay.
	/// The top edge is raised to 0.92, so the tile stands taller than it is wide.
	/// </summary>
	public override void Initialize ()
	{		
		base.Initialize ();
		Mesh _mesh = GetComponent<MeshFilter> ().mesh;
		_mesh.vertices = new[] {
			new Vector3( - 0.5f, - 0.5f, 0f),	//bottom left
			new Vector3( - 0.5f,    0.92f, 0f),	//top left
			new Vector3(   0.5f,    0.92f, 0f),	//top right
			new Vector3(   0.5f, - 0.5f, 0f)};	//bottom right
		
		_mesh.RecalculateBounds();
		_mesh.RecalculateNormals();
		_mesh.Optimize ();									//Mesh is done
		GetComponent<MeshFilter>().mesh = _mesh;
	}
	
	/// <summary>
	/// The colour test uses the piece resting on this tile, while the animation plays on the moving
	/// piece. IsPlayerLoss is read after the score or loss call, so it reflects this move's
	/// outcome.
	/// </summary>
	public override void PerformTileActions(GamePiece pieceThatIsMoving)
	{
		if(color == TilePiece.PieceColor)
		{	GameBoard.Instance.IncreaseScore();	} 
		else
		{	GameBoard.Instance.DoPlayerLoss(); 		}
		
		// In solver mode the piece is only unlinked, with no sound or animation.
		if(GameBoard.Instance.inSolverMode)
		{
			TilePiece.UnlinkPieceFromTile();		
		}
		else
		{
			if(GameBoard.Instance.IsPlayerLoss)
			{
				SoundManager.instance.PlayEatWrongSFX(TilePiece.PieceColor);
				pieceThatIsMoving.PlayDeathAnimation();
			}
			else
			{
				SoundManager.instance.PlayEatCorrectSFX(TilePiece.PieceColor);
				pieceThatIsMoving.PlayFlyAnimation();
			}			
		}
	}
	
	/// <summary>
	/// UndoTile MOVE
	/// </summary>
	/// <returns></returns>
	public override void UndoTileActions(GamePiece piece)
	{
		Debug.Log("Undo coloured tile "+TilePosition.Row+" "+TilePosition.Column);
		// After ChangeTexture, the block below maps every eaten texture back to its base. Whether
		// the tile started as main or eaten-main, it therefore ends on main.
		ChangeTexture();								
		piece.Show();									
		piece.LinkPieceToTile( this );
		piece.onMushroom = false;
		// A match undoes the score and clears a loss only if one is flagged. A mismatch always
		// clears the loss it caused.
		if(color == TilePiece.PieceColor)									
		{	
			GameBoard.Instance.DecreaseScore();
			if( GameBoard.Instance.IsPlayerLoss)
			{
				GameBoard.Instance.UndoPlayerLoss();
			}			
		}	
		else
		{
			GameBoard.Instance.UndoPlayerLoss();
		}

		if(_renderer.material.mainTexture == eatenTexture)				
		{
			_renderer.material.mainTexture = mainTexure;		
		}
		else if(_renderer.material.mainTexture == badEatenTexture)				
		{
			_renderer.material.mainTexture = badTexture;		
		}
		else if(_renderer.material.mainTexture == rottenEatenTexture)				
		{
			_renderer.material.mainTexture = rottenTexture;		
		}

	} 
	
	public override bool IsColouredTile()
	{
		return true;	
	}

    public override void ChangeTexture()
    {
        if (_renderer.material.mainTexture == mainTexure)
        {
            _renderer.material.mainTexture = eatenTexture;
        }
        else if (_renderer.material.mainTexture == badTexture)
        {
            _renderer.material.mainTexture = badEatenTexture;
        }
        else if (_renderer.material.mainTexture == rottenTexture)
        {
            _renderer.material.mainTexture = rottenEatenTexture;
        }
    }

    /// <summary>
    /// original
    /// </summary>
    public void UseMainTexture()
    {
        // The current eaten state is kept, but any eaten texture becomes eatenTexture itself. For
        // example, rottenEatenTexture turns into eatenTexture.
        if (_renderer.material.mainTexture != eatenTexture &&
            _renderer.material.mainTexture != badEatenTexture &&
            _renderer.material.mainTexture != rottenEatenTexture)
        {
            _renderer.material.mainTexture = mainTexure;
        }
        else
        {
            _renderer.material.mainTexture = eatenTexture;
        }
    }

    /// <summary>
    /// bad
    /// </summary>
    public void UseBadTexture()
    {
        // The bad look keeps the eaten state too: uneaten textures become badTexture, eaten ones
        // badEatenTexture.
        if (_renderer.material.mainTexture != eatenTexture &&
            _renderer.material.mainTexture != badEatenTexture &&
            _renderer.material.mainTexture != rottenEatenTexture)
        {
            _renderer.material.mainTexture = badTexture;
        }
        else
        {
            _renderer.material.mainTexture = badEatenTexture;
        }
    }

    /// <summary>
    /// rotten
    /// </summary>
    public void UseRottenTexture()
    {
        // Same pattern for the rotten look: rottenTexture if uneaten, rottenEatenTexture
        // otherwise.
        if (_renderer.material.mainTexture != eatenTexture &&
            _renderer.material.mainTexture != badEatenTexture &&
            _renderer.material.mainTexture != rottenEatenTexture)
        {
            _renderer.material.mainTexture = rottenTexture;
        }
        else
        {
            _renderer.material.mainTexture = rottenEatenTexture;
        }
    }

    /// <summary>
    /// for eaten texture
    /// </summary>
    public void UseEatenTexture()
    {
        // Uses the same mapping as ChangeTexture. An eaten texture, or any texture outside the
        // six, is left as it is.
        if (_renderer.material.mainTexture == mainTexure)
        {
            _renderer.material.mainTexture = eatenTexture;
        }
        else if (_renderer.material.mainTexture == badTexture)
        {
            _renderer.material.mainTexture = badEatenTexture;
        }
        else if (_renderer.material.mainTexture == rottenTexture)
        {
            _renderer.material.mainTexture = rottenEatenTexture;
        }
    }
}
