// Stand-in for the P31Prefs cloud key-value store plug-in: values are kept in a local file, cloudprefs.txt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class P31Prefs
{
	private const string fileName = "cloudprefs.txt";
	
	public static bool iCloudAvailable = true;
	
	private static Dictionary<string, int> values;
	private static string loadedFolder;
	private static readonly object fileLock = new object();
	
	public static int getInt(string key)
	{
		lock(fileLock)
		{
			Load();
			int value;
			return values.TryGetValue(key, out value) ? value : 0;
		}
	}
	
	public static void setInt(string key, int value)
	{
		lock(fileLock)
		{
			Load();
			values[key] = value;
			Save();
		}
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
		lock(fileLock)
		{
			Load();
			return values.ContainsKey(key);
		}
	}
	
	public static void removeObjectForKey(string key)
	{
		lock(fileLock)
		{
			Load();
			if(values.Remove(key))
			{
				Save();
			}
		}
	}
	
	// Reads the file the first time, and again whenever the prefs folder has changed.
	private static void Load()
	{
		string folder = PlayerPrefs.Folder;
		if(values != null && folder == loadedFolder)
		{
			return;
		}
		
		values = new Dictionary<string, int>();
		loadedFolder = folder;
		
		string path = Path.Combine(folder, fileName);
		if(!File.Exists(path))
		{
			return;
		}
		
		// One "key<TAB>value" a line.
		foreach(string line in File.ReadAllLines(path))
		{
			int tab = line.LastIndexOf('\t');
			if(tab < 0)
			{
				continue;
			}
			int value;
			if(int.TryParse(line.Substring(tab + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
			{
				values[line.Substring(0, tab)] = value;
			}
		}
	}
	
	private static void Save()
	{
		Directory.CreateDirectory(loadedFolder);
		
		List<string> lines = new List<string>();
		foreach(KeyValuePair<string, int> pair in values)
		{
			lines.Add(pair.Key + "\t" + pair.Value.ToString(CultureInfo.InvariantCulture));
		}
		File.WriteAllLines(Path.Combine(loadedFolder, fileName), lines.ToArray());
	}
}
