/*
 * A lava pit tile that burns ball pieces entering it and reverses that on undo. While it exists,
 * it pulses the transparency of two extra materials on its renderer.
 */
using UnityEngine;
using System.Collections;

public class GameTile_Pit : GameTile {
	
	public Texture[] lavaTextures;

	public override void Initialize ()
	{		
		base.Initialize ();
		StartCoroutine(AnimateLava());
	}
	
	public override void PerformTileActions(GamePiece pieceThatIsMoving)
	{
		// Other piece types pass through with no effect, since the cast yields null for them.
		if(pieceThatIsMoving as GamePiece_Balls)
		{
			SoundManager.instance.PlayOneShot("Move_LavaBurn");
			GameBoard.Instance.DoPlayerLoss();
			pieceThatIsMoving.PlayBurnAnimation();
		}
	}
	
	/// <summary>
	/// UndoTile MOVE
	/// </summary>
	/// <returns></returns>
	public override void UndoTileActions(GamePiece piece)
	{
		if(piece as GamePiece_Balls)
		{
			Debug.Log ("Undo Pit Tile "+TilePosition.Row+" "+TilePosition.Column);
			piece.Show();
			piece.LinkPieceToTile( this );
			GameBoard.Instance.UndoPlayerLoss();
		}
	}
	
	/// <summary>
	/// Runs every 0.033 s for the tile's lifetime and needs at least three materials on the
	/// renderer. The first extra material's alpha climbs by 0.01 until it reaches 0.3, then falls
	/// until 0.1. The second moves by 0.015 per step on the same turns, so its range depends on its
	/// starting alpha.
	/// </summary>
	IEnumerator AnimateLava()
	{
		var up = true;
		while(true)
		{
			
			Color c = _renderer.materials[1].GetColor("_Color");
			Color c2= _renderer.materials[2].GetColor("_Color");
			if(up)
			{
				c.a += 0.01f;
				c2.a += 0.015f;
				if(c.a >= 0.3f)
				{
					up = false;
				}
			}
			else
			{
				c.a -= 0.01f;
				c2.a-= 0.015f;
				if(c.a <= 0.1f)
				{
					up = true;
				}
			}
			
			_renderer.materials[1].SetColor("_Color",c);
			_renderer.materials[2].SetColor("_Color",c2);
 			yield return new WaitForSeconds(0.033f);
		}	
	}
}
