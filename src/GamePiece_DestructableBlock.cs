/*
 * A breakable obstacle. It blocks moving pieces until their MoveCount reaches
 * movesRequiredToDestroyBlock. A non-starting PeformMoveAction swaps in the broken texture, fades
 * the block out and unlinks it, keeping its tile in parentTile. UndoMoveAction reverses this: it
 * restores the texture and alpha, relinks to parentTile and shows the block. GetMoveStartPosition
 * falls back to parentTile while unlinked, so undo and start positions depend on a break having
 * run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GamePiece_DestructableBlock : GamePiece
{
    /// <summary>
    /// Tile the block sat on when it broke, used for relinking on undo and as its position while
    /// unlinked.
    /// </summary>
    GameTile parentTile;
    public Texture mainTexture;
    public Texture brokenTexture;
    [SerializeField]
    private int movesRequiredToDestroyBlock = 1;

    public override GamePosition GetMoveStartPosition()
    {
        Debug.Log ("GetMoveStartPosition on Destro");
        if (null == Tile){
            return parentTile.TilePosition;
        }else{
            return Tile.TilePosition;
        }
    }

    public override GameDirection FindExitDirection(GameDirection entryDirection, GamePiece movingPiece)
    {
        // When the block itself moves, it gets no direction and an end flag. Any other piece gets
        // its entry direction reversed and flagged EndPosition.
        if (this == movingPiece){
            Debug.Log ("Self move");
            GameDirection dirSelf = new GameDirection (MoveDirection.None, MoveFlags.EndPosition, this, true);
            Debug.Log ("Self direction is " + dirSelf.Direction);
            return dirSelf;
        }else{
            Debug.Log ("other move");
            return new GameDirection (GameDirection.ReverseMoveDirection (entryDirection.Direction), MoveFlags.EndPosition, this, true);
        }
    }

    public override void PeformMoveAction(GameTile tileAtPosition, bool isStartingMove)
    {
        if (!isStartingMove) {
            Debug.Log(string.Format("Do action on Destroy, parent at {0},{1}", Tile.TilePosition.Row, Tile.TilePosition.Column));
            parentTile = Tile;
            // The broken texture is shown while the fade runs.
            _renderer.material.SetTexture("_MainTex", brokenTexture);
            StartCoroutine(FadeOutPiece());
            UnlinkPieceFromTile();
            SoundManager.instance.PlayOneShot("Move_SnowManCollision");
        }
    }

    public override void UndoMoveAction(GameTile tileAtPosition, bool wasStartingMove)
    {
        if (!wasStartingMove) {
            Debug.Log("Undo action on Destro");
            Color texColor = _renderer.material.color;
            texColor.a = 1.0f;
            _renderer.material.SetTexture("_MainTex", mainTexture);
            _renderer.material.color = texColor;
            LinkPieceToTile(parentTile);
            Show();
        }
    }

    public override bool IsBlockingPiece(GamePiece pieceThatIsMoving)
    {
        // With the default of 1, a mover with MoveCount 0 is blocked and one with 1 or more
        // passes. The block never blocks itself.
        if (pieceThatIsMoving.MoveCount >= movesRequiredToDestroyBlock || this == pieceThatIsMoving){
            return false;
        }else{
            return true;
        }
    }

    private IEnumerator FadeOutPiece(){
        Color texColor = _renderer.material.color;
        // Alpha drops by one per second, so the fade takes about a second from full opacity.
        // Afterwards the block is hidden and its texture and alpha are reset, ready for undo.
        while (texColor.a > 0f) {
            texColor.a -= Time.deltaTime;
            _renderer.material.color = texColor;
            yield return null;
        }
        Hide();
        texColor.a = 1.0f;
        _renderer.material.SetTexture("_MainTex", mainTexture);
        _renderer.material.color = texColor;
    }
}
