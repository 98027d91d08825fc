using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Persists across scenes as a single instance and counts what the player does on a level, from
/// StartLevelTracking until EndLevelTracking sends the totals as one analytics event.
/// </summary>
public class FlurryHandler : MonoBehaviour
{
	public static FlurryHandler instance = null;
	
	public bool isTracking = false;
	
	private int movesCount = 0;
	private int undoCount = 0;
	private int resetCount = 0;
	private int lostCount = 0;
	
	void Awake()
	{
		// The first instance is kept; copies arriving with a scene load remove themselves.
		if(!instance)
		{
			instance = this;
		}
		else
		{
			DestroyImmediate(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}
	
	public void StartLevelTracking()
	{
		movesCount = 0;
		undoCount = 0;
		resetCount = 0;
		lostCount = 0;
		isTracking = true;
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("Bundle", GameVariables.bundle.ToString());
		parameters.Add("Level", LevelName());
		FlurryBinding.logEventWithParameters("Level Started", parameters, false);
	}
	
	public void EndLevelTracking(bool perfect)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("Level", LevelName());
		parameters.Add("Result", perfect ? "Perfect" : "Passed");
		parameters.Add("Moves", movesCount.ToString());
		parameters.Add("Undos", undoCount.ToString());
		parameters.Add("Resets", resetCount.ToString());
		parameters.Add("Losses", lostCount.ToString());
		FlurryBinding.logEventWithParameters("Level Tracking", parameters, false);
		
		isTracking = false;
	}
	
	public void IncreaseLostCount()
	{
		lostCount++;
	}
	
	public void IncreaseTotalExecutedMovesCount()
	{
		movesCount++;
	}
	
	public void IncreaseResetCount()
	{
		resetCount++;
	}
	
	public void IncreaseUndoCount()
	{
		undoCount++;
	}
	
	public void DisableAds()
	{
		// Called after a successful purchase.
		PlayerPrefs.SetInt("AdsDisabled", 1);
		FlurryBinding.logEvent("Ads Disabled", false);
	}
	
	// For example "B1 L4".
	private string LevelName()
	{
		return string.Format("B{0} L{1}", GameVariables.bundle, GameVariables.level);
	}
}
