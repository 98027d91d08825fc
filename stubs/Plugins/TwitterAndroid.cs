// Stand-in for the Twitter sign-in and posting plug-in: every request succeeds a moment later.
using System;
using UnityEngine;

public static class TwitterAndroid
{
	private const float answerDelay = 0.5f;
	private const string placeholderUsername = "stand-in-user";
	
	public static event Action<string> loginSucceededEvent;
	public static event Action<string> loginFailedEvent;
	public static event Action<object> requestDidFinishEvent;
	public static event Action<string> requestDidFailEvent;
	
	private static bool loggedIn = false;
	
	public static void init(string consumerKey, string consumerSecret)
	{
	}
	
	public static bool isLoggedIn()
	{
		return loggedIn;
	}
	
	public static void showLoginDialog()
	{
		EngineLoop.Schedule(answerDelay, delegate
		{
			loggedIn = true;
			Action<string> handler = loginSucceededEvent;
			if(handler != null)
			{
				handler(placeholderUsername);
			}
		});
	}
	
	// The posted text is handed back as the result.
	public static void postStatusUpdate(string status)
	{
		EngineLoop.Schedule(answerDelay, delegate
		{
			Action<object> handler = requestDidFinishEvent;
			if(handler != null)
			{
				handler(status);
			}
		});
	}
	
	public static void logout()
	{
		loggedIn = false;
	}
}
