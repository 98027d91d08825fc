// Stand-in for the iTween library's per-frame value easing.
using UnityEngine;

public static class iTween
{
	// Moves a part of the remaining distance each frame, more with a higher speed.
	public static Vector2 Vector2Update(Vector2 currentValue, Vector2 targetValue, float speed)
	{
		return currentValue + (targetValue - currentValue) * Mathf.Clamp01(speed * Time.deltaTime);
	}
}
