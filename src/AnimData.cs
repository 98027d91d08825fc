using UnityEngine;

/// <summary>
/// A named sprite animation of a piece; the frames' sizes, offsets and UVs are filled from the atlas.
/// </summary>
[System.Serializable]
public class AnimData
{
	public string name;
	public bool flipImage;
	public AnimFrame[] frames = new AnimFrame[0];
	
	public int totalFrames
	{
		get { return frames.Length; }
	}
}
