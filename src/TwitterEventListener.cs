using UnityEngine;
using System.Collections;

/// <summary>
/// Turns the Twitter plug-in's events into a status that GameManager polls while posting.
/// </summary>
public class TwitterEventListener : MonoBehaviour
{
	public enum Status
	{
		None,
		Connecting,
		RequestFailed,
		TimedOut,
		PostValidated,
		Confirmed
	}
	
	public Status status;
	public bool isAppRevoked;
	
	void Awake()
	{
		TwitterAndroid.loginSucceededEvent += LoginSucceeded;
		TwitterAndroid.loginFailedEvent += LoginFailed;
		TwitterAndroid.requestDidFinishEvent += RequestDidFinish;
		TwitterAndroid.requestDidFailEvent += RequestDidFail;
	}
	
	void OnDestroy()
	{
		TwitterAndroid.loginSucceededEvent -= LoginSucceeded;
		TwitterAndroid.loginFailedEvent -= LoginFailed;
		TwitterAndroid.requestDidFinishEvent -= RequestDidFinish;
		TwitterAndroid.requestDidFailEvent -= RequestDidFail;
	}
	
	void LoginSucceeded(string username)
	{
		status = Status.None;
	}
	
	void LoginFailed(string error)
	{
		status = Status.RequestFailed;
	}
	
	void RequestDidFinish(object result)
	{
		// Confirmed lets GameManager give the reward; a frame later the success panel shows.
		status = Status.Confirmed;
		StartCoroutine(ValidatePost());
	}
	
	void RequestDidFail(string error)
	{
		isAppRevoked = error != null && error.Contains("revoked");
		status = Status.RequestFailed;
	}
	
	IEnumerator ValidatePost()
	{
		yield return null;
		if(status == Status.Confirmed)
		{
			status = Status.PostValidated;
		}
	}
}
