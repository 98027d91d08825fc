using UnityEngine;
using System.Collections;

/// <summary>
/// The tokens in the scripts are kept as written; nothing decodes them.
/// </summary>
public static class Encoding
{
	public static string DecryptToken(string token)
	{
		return token;
	}
}
