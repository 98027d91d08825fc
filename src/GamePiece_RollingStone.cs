/*
 * A stone that blocks moving pieces until their MoveCount reaches movesRequiredToRollStone.
 * Another piece reaching it gets its entry direction reversed and flagged EndPosition. The stone's
 * own move reverses its entry direction with no end flag, and a slide sound plays when the stone's
 * starting move runs.
 */
using UnityEngine;

public class GamePiece_RollingStone : GamePiece
{
    [SerializeField]
    private int movesRequiredToRollStone = 1;

    public override GameDirection FindExitDirection(GameDirection entryDirection, GamePiece movingPiece)
    {
        if (this == movingPiece){
            return new GameDirection (GameDirection.ReverseMoveDirection(entryDirection.Direction), MoveFlags.None, this, false);

        }else{
            return new GameDirection (GameDirection.ReverseMoveDirection (entryDirection.Direction), MoveFlags.EndPosition, this, true);
        }
    }

    public override bool IsBlockingPiece(GamePiece pieceThatIsMoving)
    {
        // With the default of 1, a mover with MoveCount 0 is blocked. The stone never blocks
        // itself.
        if (pieceThatIsMoving.MoveCount >= movesRequiredToRollStone || this == pieceThatIsMoving){
            return false;
        }else{
            return true;
        }
    }

    public override void PeformMoveAction(GameTile tileAtPosition, bool isStartingMove)
    {
        if (isStartingMove) {
            SoundManager.instance.PlayOneShot ("Move_SnowBallSlide");
        }
    }
}
