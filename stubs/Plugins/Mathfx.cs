// Stand-in for the Mathfx interpolation helpers.
using System;
using UnityEngine;

public static class Mathfx
{
	// An ease-out that swings about 8% past the end and settles back ("boing").
	public static float Berp(float start, float end, float value)
	{
		float t = Mathf.Clamp01(value);
		// A decaying wave scaled by (1 - t): 0 at t = 0, exactly 1 at t = 1.
		float s = 1f - (1f - t) * (float)Math.Exp(-6.0 * t) * (float)Math.Cos(2.5 * Math.PI * t);
		return start * (1f - s) + end * s;
	}
}
