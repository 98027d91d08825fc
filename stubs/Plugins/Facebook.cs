// Stand-in for the Facebook plug-in's access token helper: extending always succeeds a moment later.
using System;
using UnityEngine;

public class Facebook
{
	private const float answerDelay = 0.5f;
	
	public static Facebook instance = new Facebook();
	
	public void extendAccessToken(string appId, string appSecret, Action<DateTime?> completionHandler)
	{
		EngineLoop.Schedule(answerDelay, delegate
		{
			if(completionHandler != null)
			{
				completionHandler(DateTime.Now.AddDays(60));
			}
		});
	}
}
