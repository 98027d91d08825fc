// Stand-in for the P31Prefs cloud key-value store plug-in: values are kept in a local file, cloudprefs.txt, beside the engine's prefs.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class P31Prefs
{
	public static bool iCloudAvailable = true;
	
	private static Dictionary<string, string> values;
	private static string loadedFrom;
	
	private static string FilePath
	{
		get { return Path.Combine(PlayerPrefs.Folder, "cloudprefs.txt"); }
	}
	
	// Reads the file the first time, and again whenever the prefs folder has changed.
	private static Dictionary<string, string> Values
	{
		get
		{
			if(loadedFrom != FilePath)
			{
				loadedFrom = FilePath;
				values = PlayerPrefs.ReadFile(loadedFrom);
			}
			return values;
		}
	}
	
	public static int getInt(string key)
	{
		string value;
		int result;
		return Values.TryGetValue(key, out value) && int.TryParse(value, out result) ? result : 0;
	}
	
	public static void setInt(string key, int value)
	{
		Values[key] = value.ToString();
		PlayerPrefs.WriteFile(loadedFrom, values);
	}
	
	// Bools are kept as 1 or 0.
	public static bool getBool(string key)
	{
		return getInt(key) != 0;
	}
	
	public static void setBool(string key, bool value)
	{
		setInt(key, value ? 1 : 0);
	}
	
	public static bool HasKey(string key)
	{
		return Values.ContainsKey(key);
	}
	
	public static void removeObjectForKey(string key)
	{
		if(Values.Remove(key))
		{
			PlayerPrefs.WriteFile(loadedFrom, values);
		}
	}
}
