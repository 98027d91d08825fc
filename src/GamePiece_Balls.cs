/*
 * Drives a sprite-sheet animated piece. SetAnimations reads a JSON atlas to fill each AnimFrame's
 * UVs, size and offset, and coroutines then swap the billboard UVs, local scale and position frame
 * by frame. The flags idle, eating, stun and burn, plus frameCount, are shared by all coroutines:
 * IdleAnimation and IdleScaler loop while idle holds, and other animations clear it to end them.
 * PlayEatMove stops every coroutine, slides the piece onto a target tile and records eatPosition,
 * which DoDeath and FlyAnimation later use as their anchor. In Edit mode the play calls return
 * without animating.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class GamePiece_Balls : GamePiece
{
    /// <summary>
    /// Set by IdleAnimation. Clearing it ends the idle and IdleScaler loops at their next check,
    /// and StunAnimation quits when it turns true.
    /// </summary>
    private bool idle = false;
    /// <summary>
    /// True from PlayEatMove until EatAnimation finishes. It makes DoDeath and FlyAnimation wait,
    /// and it rejects a second eat move started meanwhile.
    /// </summary>
    private bool eating = false;
    private bool stun = false;
    /// <summary>
    /// While true, StopAnim only resets frameCount instead of playing a stop animation.
    /// </summary>
    private bool burn;
    /// <summary>
    /// JSON atlas read by SetAnimations. Its "frames" object must hold one entry per frame
    /// fileName, or that frame gets zero size and UVs.
    /// </summary>
    public TextAsset spriteInfoFile;
    /// <summary>
    /// Index of the idle animation chosen by IdleAnimation. IdleScaler reads it to size and place
    /// the current random frame.
    /// </summary>
    private int currentAnimIndex;
    /// <summary>
    /// Board coordinates of the tile the piece left when eating began. Death and fly animations are
    /// drawn relative to this point because the piece no longer has a tile.
    /// </summary>
    private Vector3 eatPosition;

    /// <summary>
    /// Name of the last eat animation. FlyAnimation drops its first four characters and looks up
    /// "Win " plus the rest, so "Eat Left" would become "Win Left".
    /// </summary>
    private string currentAnimName = string.Empty;
    /// <summary>
    /// Frame data is built first because every animation reads UVs from it. Outside Edit mode the
    /// piece starts idling facing left. In Edit mode it only shows the first frame of "Idle Left"
    /// as a still image.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();
        SetAnimations();
        if (GameManager.mode != GameMode.Edit)
            StartCoroutine(IdleAnimation("Left"));
        else
        {
            foreach (AnimData d in animations)
            {
                if (d.name == "Idle Left")
                {
                    billboard.uv = new Vector2[] {
							d.frames[0].UVs[0],
							d.frames[0].UVs[1],
							d.frames[0].UVs[2],
							d.frames[0].UVs[3],
						};
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Keeps the renderer off until one frame after Start, so the piece is first drawn a frame
    /// later.
    /// </summary>
    public IEnumerator Start()
    {
        yield return null;
        _renderer.enabled = true;
    }

    /// <summary>
    /// Meant to be called repeatedly. Each call shows at most one new frame, and only once the
    /// current frame's hold time has passed since lastFrameTime, so the caller's call rate limits
    /// how smoothly it plays.
    /// </summary>
    public override void PlayMoveAnimation(string AnimName)
    {
        if (GameManager.mode == GameMode.Edit) return;
        // A walk interrupts a stun. Stopping by name works because PlayStunAnimation started the
        // coroutine with its string name.
        if (stun)
        {
            StopCoroutine("StunAnimation");
            stun = false;
        }
        // Names containing "Stop" play through once in their own coroutine, which then hands off
        // to idle.
        if (AnimName.Contains("Stop"))
        {
            StartCoroutine(StopAnim(AnimName));
            return;
        }
        // Clearing idle lets IdleAnimation and IdleScaler end at their next loop check.
        if (idle)
            idle = false;

        // If no name matches, index stays 0 and the first animation plays.
        int index = 0;
        for (int x = 0; x < animations.Length; x++)
        {
            if (animations[x].name == AnimName)
            {
                index = x;
                break;
            }
        }
        // frameCount is shared with other animations and may be past this one's length, so it is
        // wrapped to 0 before use.
        if (frameCount >= animations[index].totalFrames)
            frameCount = 0;
        if (Time.time > lastFrameTime + animations[index].frames[frameCount].frameHoldTime)
        {
            // Flipped animations feed the four corners in reverse, swapping the left and right
            // texture edges so the frame is mirrored horizontally.
            if (!animations[index].flipImage)
                billboard.uv = new Vector2[] {
                        animations[index].frames[frameCount].UVs[0],
                        animations[index].frames[frameCount].UVs[1],
                        animations[index].frames[frameCount].UVs[2],
                        animations[index].frames[frameCount].UVs[3]
                    };
            else
            {
                billboard.uv = new Vector2[] {
                        animations[index].frames[frameCount].UVs[3],
                        animations[index].frames[frameCount].UVs[2],
                        animations[index].frames[frameCount].UVs[1],
                        animations[index].frames[frameCount].UVs[0]
                    };
            }
            // Scale comes from the frame's pixel size times sizeMultiplier, so trimmed frames of
            // different sizes keep the same pixel density.
            Vector3 newScale = new Vector3(animations[index].frames[frameCount].Size.x, animations[index].frames[frameCount].Size.y, 0f);
            transform.localScale = newScale;
            lastFrameTime = Time.time;
            // Wraps to frame 0 after the last frame, so walks loop for as long as the calls
            // continue.
            if (frameCount < animations[index].totalFrames - 1)
                frameCount++;
            else
                frameCount = 0;
        }
    }

    public override void PlayDeathAnimation()
    {
        if (GameManager.mode == GameMode.Edit) return;
        StartCoroutine(DoDeath());
    }

    /// <summary>
    /// Plays "Death" once, anchored at eatPosition, then unlinks the piece. It falls back to
    /// animation 0 if no "Death" entry exists.
    /// </summary>
    IEnumerator DoDeath()
    {
        bool deathPlaying = true;
        idle = false;
        // Waits one frame before taking over frameCount.
        yield return null;
        frameCount = 0;
        int index = 0;
        for (int x = 0; x < animations.Length; x++)
        {
            if (animations[x].name == "Death")
            {
                index = x;
                break;
            }
        }

        // Waits for a running eat move to finish, so eatPosition is set and the eat frames aren't
        // overwritten.
        while (eating)
            yield return null;
        while (deathPlaying)
        {
            idle = false;

            if (frameCount >= animations[index].totalFrames)
                frameCount = 0;

            billboard.uv = new Vector2[] {
                    animations[index].frames[frameCount].UVs[0],
                    animations[index].frames[frameCount].UVs[1],
                    animations[index].frames[frameCount].UVs[2],
                    animations[index].frames[frameCount].UVs[3]
				};
			

			Vector3 newScale = new Vector3(animations[index].frames[frameCount].Size.x, animations[index].frames[frameCount].Size.y, 0f);
            transform.localScale = newScale;
            // Placed relative to eatPosition rather than a tile, since eating already unlinked the
            // piece.
            transform.position = eatPosition + animations[index].frames[frameCount].SpriteOffset;

            // frameCount is advanced before the wait, so each wait uses the hold time of the frame
            // about to be shown. On the last frame it isn't advanced, and that frame's own hold
            // time is used before the loop ends.
            if (frameCount < animations[index].totalFrames - 1)
                frameCount++;
            else
                deathPlaying = false;
            yield return new WaitForSeconds(animations[index].frames[frameCount].frameHoldTime);
        }
        // The piece is unlinked only after the last frame's wait.
        UnlinkPieceFromTile();
        frameCount = 0;
    }

    public override void PlayBurnAnimation()
    {
        if (GameManager.mode == GameMode.Edit) return;
        StartCoroutine(BurnAnimation());
    }

    /// <summary>
    /// Same frame loop as DoDeath, but placed from the current tile every frame, so Tile must still
    /// be set. It doesn't wait on eating.
    /// </summary>
    IEnumerator BurnAnimation()
    {
        bool deathPlaying = true;
        idle = false;
        // Marks a burn in progress so StopAnim ignores stop requests until the burn ends.
        burn = true;
        yield return null;
        frameCount = 0;
        int index = 0;
        for (int x = 0; x < animations.Length; x++)
        {
            if (animations[x].name == "Burn")
            {
                index = x;
                break;
            }
        }

        while (deathPlaying)
        {
            idle = false;
            if (frameCount >= animations[index].totalFrames)
                frameCount = 0;

            billboard.uv = new Vector2[] {
                animations[index].frames[frameCount].UVs[0],
                animations[index].frames[frameCount].UVs[1],
                animations[index].frames[frameCount].UVs[2],
                animations[index].frames[frameCount].UVs[3]
            };
            Vector3 newScale = new Vector3(animations[index].frames[frameCount].Size.x, animations[index].frames[frameCount].Size.y, 0f);
            transform.localScale = newScale;
            transform.position = GameBoard.Instance.GetPieceCoordinates(Tile.TilePosition, this) + animations[index].frames[frameCount].SpriteOffset;

            if (frameCount < animations[index].totalFrames - 1)
                frameCount++;
            else
                deathPlaying = false;
            yield return new WaitForSeconds(animations[index].frames[frameCount].frameHoldTime);
        }
        // burn is cleared before unlinking so later stop animations behave normally.
        burn = false;
        UnlinkPieceFromTile();
        frameCount = 0;
    }

    /// <summary>
    /// Relies on currentAnimName, which only EatAnimation sets.
    /// </summary>
    public override void PlayFlyAnimation()
    {
        if (GameManager.mode == GameMode.Edit) return;
        StartCoroutine(FlyAnimation(currentAnimName));
    }

    IEnumerator FlyAnimation(string animName)
    {
        frameCount = 0;
        int index = 0;
        // Needs a name at least four characters long. With the initial empty currentAnimName,
        // Substring throws.
        animName = animName.Substring(4);
        Debug.Log(animName);
        for (int x = 0; x < animations.Length; x++)
        {
            if (animations[x].name == "Win " + animName)
            {
                index = x;
                break;
            }
        }
        // Waits for the eat move so eatPosition holds the tile that was left.
        while (eating)
            yield return null;
        while (frameCount < animations[index].totalFrames)
        {
            if (!animations[index].flipImage)
            {
                billboard.uv = new Vector2[] {
                    animations[index].frames[frameCount].UVs[0],
                    animations[index].frames[frameCount].UVs[1],
                    animations[index].frames[frameCount].UVs[2],
                    animations[index].frames[frameCount].UVs[3]
                };
                transform.position = eatPosition + animations[index].frames[frameCount].SpriteOffset;
            }
            else
            {
                billboard.uv = new Vector2[] {
                    animations[index].frames[frameCount].UVs[3],
                    animations[index].frames[frameCount].UVs[2],
                    animations[index].frames[frameCount].UVs[1],
                    animations[index].frames[frameCount].UVs[0]
                };
                // Mirrored frames negate the x offset so trimmed space shifts to the mirrored
                // side.
                Vector3 spriteOffset = new Vector3(-animations[index].frames[frameCount].SpriteOffset.x, animations[index].frames[frameCount].SpriteOffset.y, 0f);
                transform.position = eatPosition + spriteOffset;
            }
            Vector3 newScale = new Vector3(animations[index].frames[frameCount].Size.x, animations[index].frames[frameCount].Size.y, 0f);
            transform.localScale = newScale;
            // Here the wait comes before the increment, so each frame holds for its own time.
            yield return new WaitForSeconds(animations[index].frames[frameCount].frameHoldTime);
            frameCount++;
        }
        // Hides and unlinks the piece, then re-enables player moves that PlayEatMove disabled.
        Hide();
        UnlinkPieceFromTile();
        GameManager.Instance.disableMove = false;
    }

    /// <summary>
    /// Raises the piece 2 units every frame for as long as any camera still renders it.
    /// </summary>
    IEnumerator FlyAway()
    {
        while (_renderer.isVisible)
        {
            transform.position += Vector3.up*2f;
            yield return null;
        }
    }

    //stun animation
    public override void PlayStunAnimation()
    {
        // Started by string name so PlayMoveAnimation can stop it and StopAnim can restart it.
        if (GameManager.mode == GameMode.Edit) return;
        SoundManager.instance.PlayStunSFX(color);
        stun = true;
        idle = false;
        StartCoroutine("StunAnimation");
    }

    IEnumerator StunAnimation()
    {
        frameCount = 0;
        int index = 0;
        for (int x = 0; x < animations.Length; x++)
        {
            if (animations[x].name == "Stun")
            {
                index = x;
                break;
            }
        }

        while (frameCount < animations[index].totalFrames)
        {
            // An idle animation starting elsewhere ends the stun early, without the follow-up idle
            // below.
            if (idle)
                yield break;
            billboard.uv = new Vector2[] {
                animations[index].frames[frameCount].UVs[0],
                animations[index].frames[frameCount].UVs[1],
                animations[index].frames[frameCount].UVs[2],
                animations[index].frames[frameCount].UVs[3]
            };
            Vector3 newScale = new Vector3(animations[index].frames[frameCount].Size.x, animations[index].frames[frameCount].Size.y, 0f);
            transform.localScale = newScale;
            // Placed from the current tile each frame, so Tile must be set while stunned.
            transform.position = GameBoard.Instance.GetPieceCoordinates(Tile.TilePosition, this) + animations[index].frames[frameCount].SpriteOffset;
            yield return new WaitForSeconds(animations[index].frames[frameCount].frameHoldTime);
            frameCount++;
        }
        // After a 0.1 s pause the stun clears. Idle facing left starts only if no idle loop
        // already runs.
        yield return new WaitForSeconds(0.1f);
        stun = false;

        if (!idle)
            StartCoroutine(IdleAnimation("Left"));
    }

    IEnumerator StopAnim(string AnimName)
    {
        // A stunned piece restarts its stun animation instead of playing the stop frames.
        if (stun)
        {
            StartCoroutine("StunAnimation");
            yield break;
        }
        // During a burn only frameCount is reset, so the burn frames keep control of the sprite.
        if (burn)
        {
            //stop
            frameCount = 0;
            yield break;
        }
        int index = 0;
        frameCount = 0;
        for (int x = 0; x < animations.Length; x++)
        {
            if (animations[x].name == AnimName)
            {
                index = x;
                break;
            }
        }
        // Plays once, holding each frame for its own time.
        while (frameCount < animations[index].totalFrames)
        {
            if (!animations[index].flipImage)
                billboard.uv = new Vector2[] {
                    animations[index].frames[frameCount].UVs[0],
                    animations[index].frames[frameCount].UVs[1],
                    animations[index].frames[frameCount].UVs[2],
                    animations[index].frames[frameCount].UVs[3]
                };
            else
            {
                billboard.uv = new Vector2[] {
                    animations[index].frames[frameCount].UVs[3],
                    animations[index].frames[frameCount].UVs[2],
                    animations[index].frames[frameCount].UVs[1],
                    animations[index].frames[frameCount].UVs[0]
                };
            }
            Vector3 newScale = new Vector3(animations[index].frames[frameCount].Size.x, animations[index].frames[frameCount].Size.y, 0f);
            transform.localScale = newScale;
            yield return new WaitForSeconds(animations[index].frames[frameCount].frameHoldTime);
            frameCount++;
        }
        frameCount = 0;
        // Returns to the idle facing the same way as the stop name. Other names leave their last
        // frame on screen.
        if (!idle && !stun)
            switch (AnimName)
            {
                case "Walk Up Stop":
                    StartCoroutine(IdleAnimation("Up")); break;
                case "Walk Down Stop":
                    StartCoroutine(IdleAnimation("Down")); break;
                case "Walk Left Stop":
                    StartCoroutine(IdleAnimation("Left")); break;
                case "Walk Right Stop":
                    StartCoroutine(IdleAnimation("Right")); break;
            }
        yield break;
    }

    //idle animation function
    public override IEnumerator IdleAnimation(string direction)
    {
        // Shows a random frame of "Idle <direction>" every 0.2 to 0.5 seconds rather than stepping
        // in order. It runs until idle is cleared.
        int index = 0;
        frameCount = 0;
        idle = true;
        string idleName = "Idle " + direction;
        for (int x = 0; x < animations.Length; x++)
        {
            if (animations[x].name == idleName) { index = x; break; }
        }
        currentAnimIndex = index;
        // IdleScaler reads currentAnimIndex and the frameCount chosen here to size and place the
        // sprite.
        StartCoroutine("IdleScaler");
        while (idle)
        {
            frameCount = UnityEngine.Random.Range(0, animations[index].totalFrames);
            billboard.uv = new Vector2[] {
                animations[index].frames[frameCount].UVs[0],
                animations[index].frames[frameCount].UVs[1],
                animations[index].frames[frameCount].UVs[2],
                animations[index].frames[frameCount].UVs[3]
            };
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 0.5f));
        }
        frameCount = 0;
        yield break;
    }

    //simple scaler used solely for a simple breathing scaling while only playing the 'idle' animation.
    IEnumerator IdleScaler()
    {
        yield return null;
        // Breathing cycle: diff rises from 0 to 0.1 and back, so at its peak a frame is drawn at
        // 0.9 width and 1.1 height.
        float scaleModifierX = 1f;
        float scaleModifierY = 1f;
        float diff = 0f;
        bool up = true;
        while (idle)
        {
            scaleModifierX = 1f - diff;
            scaleModifierY = 1f + diff;
            // Guards frameCount in case another animation left it beyond this idle's frames.
            if (frameCount < animations[currentAnimIndex].frames.Length)
            {
                Vector3 newScale = new Vector3(animations[currentAnimIndex].frames[frameCount].Size.x * scaleModifierX, animations[currentAnimIndex].frames[frameCount].Size.y * scaleModifierY, 0f);
                transform.localScale = newScale;
            }
            // Position is updated only while the piece is linked to a tile.
            if (Tile != null && frameCount < animations[currentAnimIndex].frames.Length)
            {
                Vector3 newPos = GameBoard.Instance.GetPieceCoordinates(Tile.TilePosition, this) + animations[currentAnimIndex].frames[frameCount].SpriteOffset;
                transform.position = newPos;
            }
            // Steps about 30 times a second. At 0.005 per step, 0 to 0.1 takes about 20 steps,
            // roughly 0.66 s each way.
            yield return new WaitForSeconds(0.033f);
            if (up)
            {
                diff += 0.005f;
                if (diff >= 0.1f)
                {
                    diff = 0.1f;
                    up = false;
                }
            }
            else
            {
                diff -= 0.005f;
                if (diff <= 0f)
                {
                    diff = 0f;
                    up = true;
                }
            }
        }
    }

    //returns how long an anim will take
    public override float GetAnimationWaitTime(string AnimName)
    {
        // Sums the hold times of the named animation and also starts playing it. Three frames of
        // 0.1 s return 0.3. Unknown names measure animation 0.
        int index = 0;
        for (int x = 0; x < animations.Length; x++)
        {
            if (animations[x].name == AnimName)
            {
                index = x;
                break;
            }
        }
        float animLength = 0f;
        for (int y = 0; y < animations[index].frames.Length; y++)
        {
            animLength += animations[index].frames[y].frameHoldTime;
        }
        StartCoroutine(PlaySpecifiedAnimation(AnimName));
        return animLength;
    }

    //plays the animation for getting a point or some kind of win animation. designed to be followed by getting the anim wait time and using a confetti manager to play some stuff
    IEnumerator PlaySpecifiedAnimation(string AnimName)
    {
        // In Edit mode nothing plays, although GetAnimationWaitTime has already returned the
        // length.
        if (GameManager.mode == GameMode.Edit) yield break;
        // Ends any idle loop so its random frames don't overwrite this animation.
        idle = false;
        frameCount = 0;
        int index = 0;
        for (int x = 0; x < animations.Length; x++)
        {
            if (animations[x].name == AnimName)
            {
                index = x;
                break;
            }
        }
        while (frameCount < animations[index].totalFrames)
        {
            if (!animations[index].flipImage)
                billboard.uv = new Vector2[] {
                    animations[index].frames[frameCount].UVs[0],
                    animations[index].frames[frameCount].UVs[1],
                    animations[index].frames[frameCount].UVs[2],
                    animations[index].frames[frameCount].UVs[3]
                };
            else
            {
                billboard.uv = new Vector2[] {
                    animations[index].frames[frameCount].UVs[3],
                    animations[index].frames[frameCount].UVs[2],
                    animations[index].frames[frameCount].UVs[1],
                    animations[index].frames[frameCount].UVs[0]
                };
            }
            Vector3 newScale = new Vector3(animations[index].frames[frameCount].Size.x, animations[index].frames[frameCount].Size.y, 0f);
            transform.localScale = newScale;
            yield return new WaitForSeconds(animations[index].frames[frameCount].frameHoldTime);
            frameCount++;
        }
        frameCount = 0;
        yield break;
    }
    //eating animation function. This only works for single-tile-length eating animations as long as the eating tile texture change was properly set to be changed at the last frame, and as long as the eating animation only takes place on a linear row or column.
    public override void PlayEatMove(string AnimName, GameTile targetPosition)
    {
        // Ignored while an eat is running. StopAllCoroutines cancels idle, stun, stop and walk
        // coroutines but leaves their flags as they were.
        if (GameManager.mode == GameMode.Edit) return;
        if (!eating)
        {
            StopAllCoroutines();
            eating = true;
            // Player moves stay disabled until FlyAnimation sets this back to false.
            GameManager.Instance.disableMove = true;
            // The coroutine runs up to its first yield before the unlink on the next line.
            StartCoroutine(EatAnimation(AnimName, targetPosition));
            UnlinkPieceFromTile();
        }
    }

    IEnumerator EatAnimation(string AnimName, GameTile targetPosition)
    {
        frameCount = 0;
        int index = 0;
        bool eaten = false;
        // Remembered so PlayFlyAnimation can pick the matching "Win" animation.
        currentAnimName = AnimName;
        yield return null;
        for (int x = 0; x < animations.Length; x++)
        {
            if (animations[x].name == AnimName)
            {
                index = x;
                break;
            }
        }

        // Start point captured once. Every lerp step interpolates from here to the target.
        Vector3 position = transform.position;
        float lerpAmount = 0f;
        while (frameCount < animations[index].totalFrames)
        {
            // The first frame that still has a tile records eatPosition and unlinks.
            if (Tile != null)
            {
                eatPosition = GameBoard.Instance.GetPieceCoordinates(Tile.TilePosition, this);
                UnlinkPieceFromTile();
            }
            if (!animations[index].flipImage)
            {
                billboard.uv = new Vector2[] {
                    animations[index].frames[frameCount].UVs[0],
                    animations[index].frames[frameCount].UVs[1],
                    animations[index].frames[frameCount].UVs[2],
                    animations[index].frames[frameCount].UVs[3]
                };
            }
            else
            {
                billboard.uv = new Vector2[] {
                    animations[index].frames[frameCount].UVs[3],
                    animations[index].frames[frameCount].UVs[2],
                    animations[index].frames[frameCount].UVs[1],
                    animations[index].frames[frameCount].UVs[0]
                };
            }
            Vector3 newScale = new Vector3(animations[index].frames[frameCount].Size.x, animations[index].frames[frameCount].Size.y, 0f);
            transform.localScale = newScale;
            // Movement starts at frame 3, or at once for animations under 3 frames. lerpAmount
            // grows by 0.2 per frame: 0, 0.2 and so on, reaching about 1 on the sixth moving
            // frame.
            if (frameCount >= 3 || animations[index].totalFrames < 3)
            {
                // Past three quarters of the way, Down and Left moves call SetRenderQueue with the
                // grid size and the target's column and row.
                if (lerpAmount > 0.75f)
                {
                    if (AnimName.Contains("Down") || AnimName.Contains("Left"))
                        SetRenderQueue(GameBoard.Instance.HorizontalCells, GameBoard.Instance.VerticalCells, targetPosition.TilePosition.Column, targetPosition.TilePosition.Row);			
                }
                // Target is the tile position plus PositionOffset scaled by spriteSize, with each
                // frame's own positionOffset added on top.
                transform.position = Vector3.Lerp(position, targetPosition.transform.position + PositionOffset * spriteSize, lerpAmount) + animations[index].frames[frameCount].positionOffset * spriteSize;
                lerpAmount += 0.2f;
            }			
            // Once the piece arrives, the target tile's texture changes and the piece is marked
            // unusable. eaten keeps this to one time.
            if( lerpAmount >= 1f && !eaten )
			{
                targetPosition.ChangeTexture(); 
                IsUsableByPlayer = false;
                eaten = true;
			}
            yield return new WaitForSeconds(animations[index].frames[frameCount].frameHoldTime);
            frameCount++;
        }      
        frameCount = 0;
        // Clearing eating releases DoDeath and FlyAnimation if they are waiting.
        eating = false;
        yield break;
    }

    public override bool OverrideStopAnimation()
    {
        // Reports true while eating or stunned.
        if (eating || stun)
            return true;
        return false;
    }

    public override void ResetPiece()
    {
        // Clears the flags without stopping coroutines. Loops that check idle end at their next
        // check, and burn is left unchanged.
        idle = false;
        eating = false;
        stun = false;
    }

    public void SetAnimations()
    {
        string infoText = spriteInfoFile.text; //this is a json. Don't mess with the json, or the animations wont work
        // Only the top-level "frames" object is used. If it is missing, spriteHandler stays empty
        // and every frame gets zero size and UVs.
        Hashtable spriteHash = MiniJsonExtensions.hashtableFromJson(infoText);
        Hashtable spriteHandler = new Hashtable();
        foreach (DictionaryEntry entry in spriteHash)
        {
            if (entry.Key.ToString() == "frames")
            {
                spriteHandler = (Hashtable)entry.Value;
                break;
            }
        }
        foreach (AnimData anim in animations)
        {
            // Each frame is matched to its atlas entry by fileName. Fields that are missing or
            // fail TryParse stay 0.
            foreach (AnimFrame frame in anim.frames)
            {
                var x = 0f;
                var y = 0f;
                var w = 0f;
                var h = 0f;
                var spriteSourceX = 0f;
                var spriteSourceY = 0f;
                var sourceWidth = 0f;
                var sourceHeight = 0f;                
                foreach (DictionaryEntry entry in spriteHandler)
                {
                    if (entry.Key.ToString() == frame.fileName)
                    {
                        Hashtable frameData = (Hashtable)entry.Value;
                        foreach (DictionaryEntry info in frameData)
                        {
                            if (info.Key.ToString() == "frame")
                            {
                                Hashtable fields = (Hashtable)info.Value;
                                foreach (DictionaryEntry field in fields)
                                {
                                    if (field.Key.ToString() == "x")
                                        float.TryParse(field.Value.ToString(), out x);
                                    else if (field.Key.ToString() == "y")
                                        float.TryParse(field.Value.ToString(), out y);
                                    else if (field.Key.ToString() == "w")
                                        float.TryParse(field.Value.ToString(), out w);
                                    else if (field.Key.ToString() == "h")
                                        float.TryParse(field.Value.ToString(), out h);
                                }
                            }
                            if (info.Key.ToString() == "spriteSourceSize")
                            {
                                Hashtable fields = (Hashtable)info.Value;
                                foreach (DictionaryEntry field in fields)
                                {
                                    if (field.Key.ToString() == "x")
                                        float.TryParse(field.Value.ToString(), out spriteSourceX);
                                    else if (field.Key.ToString() == "y")
                                        float.TryParse(field.Value.ToString(), out spriteSourceY);
                                }
                            }
                            if (info.Key.ToString() == "sourceSize")
                            {
                                Hashtable fields = (Hashtable)info.Value;
                                foreach (DictionaryEntry field in fields)
                                {
                                    if (field.Key.ToString() == "w")
                                        float.TryParse(field.Value.ToString(), out sourceWidth);
                                    else if (field.Key.ToString() == "h")
                                        float.TryParse(field.Value.ToString(), out sourceHeight);
                                }
                            }
                        }
                        break;
                    }
                } //parses json to get sprite data
				
                // Trimmed pixel size scaled by sizeMultiplier, used directly as localScale.
                frame.Size = new Vector2(w, h) * sizeMultiplier;
                // Recentres a trimmed sprite on its untrimmed frame. With sourceWidth 100,
                // spriteSourceX 10 and w 70, the right trim is 20 and x = (10 - 20) * 0.5 = -5. y
                // is computed from the bottom trim minus the top trim, because atlas y runs
                // downward.
                frame.SpriteOffset = new Vector3((spriteSourceX - (sourceWidth - (spriteSourceX + w))) * .5f, ((sourceHeight - (spriteSourceY + h)) - spriteSourceY) * .5f, 0f) * sizeMultiplier;
                // Pixel rectangle to normalised UVs, with y flipped for bottom-up texture space.
                // Corners run bottom-left, top-left, top-right, bottom-right. In a 512-high
                // texture, y 0 and h 64 map to v 0.875 to 1.
                frame.UVs = new Vector2[] {
                    new Vector2(x / renderer.sharedMaterial.mainTexture.width, (renderer.sharedMaterial.mainTexture.height - (y + h)) / renderer.sharedMaterial.mainTexture.height),
                    new Vector2(x / renderer.sharedMaterial.mainTexture.width, (renderer.sharedMaterial.mainTexture.height - y) / renderer.sharedMaterial.mainTexture.height),
                    new Vector2((x + w) / renderer.sharedMaterial.mainTexture.width, (renderer.sharedMaterial.mainTexture.height - y) / renderer.sharedMaterial.mainTexture.height),
                    new Vector2((x + w) / renderer.sharedMaterial.mainTexture.width, (renderer.sharedMaterial.mainTexture.height - (y + h)) / renderer.sharedMaterial.mainTexture.height)
                }; //parses UV data from json
            }
        }
    }
}
