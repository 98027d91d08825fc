// Stand-in for the Flurry analytics plug-in: prints each event as one line on standard output.
using System;
using System.Collections.Generic;

public static class FlurryBinding
{
	public static void logEvent(string eventName, bool isTimed)
	{
		Console.WriteLine("analytics: " + eventName);
	}
	
	// For example "analytics: Undo {Bundle=0, Level=B0 L3}".
	public static void logEventWithParameters(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		if(parameters == null || parameters.Count == 0)
		{
			logEvent(eventName, isTimed);
			return;
		}
		
		List<string> pairs = new List<string>();
		foreach(KeyValuePair<string, string> pair in parameters)
		{
			pairs.Add(pair.Key + "=" + pair.Value);
		}
		Console.WriteLine("analytics: " + eventName + " {" + string.Join(", ", pairs) + "}");
	}
}
