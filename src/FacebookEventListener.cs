using UnityEngine;
using System.Collections;

/// <summary>
/// Turns the Facebook plug-in's events into a status that GameManager polls while posting.
/// </summary>
public class FacebookEventListener : MonoBehaviour
{
	public enum Status
	{
		None,
		Connecting,
		Validated,
		RequestFailed,
		TimedOut
	}
	
	public Status status;
	public Status tokenStatus;
	
	void Awake()
	{
		FacebookAndroid.loginSucceededEvent += LoginSucceeded;
		FacebookAndroid.loginFailedEvent += LoginFailed;
		FacebookAndroid.dialogCompletedEvent += DialogCompleted;
		FacebookAndroid.dialogFailedEvent += DialogFailed;
	}
	
	void OnDestroy()
	{
		FacebookAndroid.loginSucceededEvent -= LoginSucceeded;
		FacebookAndroid.loginFailedEvent -= LoginFailed;
		FacebookAndroid.dialogCompletedEvent -= DialogCompleted;
		FacebookAndroid.dialogFailedEvent -= DialogFailed;
	}
	
	// The session is valid now; the feed dialog follows.
	void LoginSucceeded()
	{
		status = Status.None;
	}
	
	void LoginFailed(string error)
	{
		status = Status.RequestFailed;
	}
	
	void DialogCompleted()
	{
		status = Status.Validated;
	}
	
	void DialogFailed(string error)
	{
		status = Status.RequestFailed;
	}
}
