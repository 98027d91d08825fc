using UnityEngine;

/// <summary>
/// One frame of an AnimData: the atlas entry it shows, how long it is held and how far it moves the
/// piece. Size, SpriteOffset and UVs are set by GamePiece_Balls.SetAnimations.
/// </summary>
[System.Serializable]
public class AnimFrame
{
	public string fileName;
	public float frameHoldTime = 0.1f;
	public Vector3 positionOffset;
	
	[HideInInspector]
	public Vector2 Size;
	[HideInInspector]
	public Vector3 SpriteOffset;
	[HideInInspector]
	public Vector2[] UVs = new Vector2[4];
}
