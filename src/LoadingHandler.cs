using UnityEngine;
using System.Collections;

/// <summary>
/// Persists across scenes as a single instance and covers the screen with a loading panel from
/// StartLoadingScreen until the next level has loaded.
/// </summary>
public class LoadingHandler : MonoBehaviour
{
	public static LoadingHandler instance = null;
	
	public Texture loadingTexture;
	
	private bool isLoading = false;
	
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
	
	public void StartLoadingScreen()
	{
		isLoading = true;
	}
	
	void OnLevelWasLoaded(int level)
	{
		// Only the kept instance reacts to a new scene.
		if(instance != this)
		{
			return;
		}
		isLoading = false;
	}
	
	void OnGUI()
	{
		if(!isLoading)
		{
			return;
		}
		
		// Drawn above every other GUI script.
		GUI.depth = -100;
		Rect screenRect = new Rect(0, 0, Screen.width, Screen.height);
		if(loadingTexture != null)
		{
			GUI.DrawTexture(screenRect, loadingTexture);
		}
		GUI.Box(screenRect, "Loading...");
	}
}
