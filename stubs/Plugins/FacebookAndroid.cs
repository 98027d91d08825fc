// Stand-in for the Facebook sign-in and feed dialog plug-in: every request succeeds a moment later.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class FacebookAndroid
{
	private const float answerDelay = 0.5f;
	private const string placeholderToken = "stand-in-token";
	
	public static event Action loginSucceededEvent;
	public static event Action<string> loginFailedEvent;
	public static event Action dialogCompletedEvent;
	public static event Action<string> dialogFailedEvent;
	
	private static bool sessionValid = false;
	
	public static void init(bool printDebugOutput)
	{
	}
	
	public static bool isSessionValid()
	{
		return sessionValid;
	}
	
	public static string getAccessToken()
	{
		return sessionValid ? placeholderToken : null;
	}
	
	public static void login()
	{
		EngineLoop.Schedule(answerDelay, delegate
		{
			sessionValid = true;
			Action handler = loginSucceededEvent;
			if(handler != null)
			{
				handler();
			}
		});
	}
	
	public static void showDialog(string method, Dictionary<string, string> parameters)
	{
		EngineLoop.Schedule(answerDelay, delegate
		{
			Action handler = dialogCompletedEvent;
			if(handler != null)
			{
				handler();
			}
		});
	}
}
