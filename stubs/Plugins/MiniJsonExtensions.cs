// Stand-in for the MiniJSON helpers: hands parsing and writing on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

public static class MiniJsonExtensions
{
	// Objects become Hashtables, arrays ArrayLists, numbers doubles.
	public static Hashtable hashtableFromJson(this string json)
	{
		using(JsonDocument document = JsonDocument.Parse(json))
		{
			return ToValue(document.RootElement) as Hashtable;
		}
	}
	
	public static string toJson(this Dictionary<string, string> obj)
	{
		return JsonSerializer.Serialize(obj);
	}
	
	private static object ToValue(JsonElement element)
	{
		switch(element.ValueKind)
		{
		case JsonValueKind.Object:
			Hashtable table = new Hashtable();
			foreach(JsonProperty property in element.EnumerateObject())
			{
				table[property.Name] = ToValue(property.Value);
			}
			return table;
		case JsonValueKind.Array:
			ArrayList list = new ArrayList();
			foreach(JsonElement item in element.EnumerateArray())
			{
				list.Add(ToValue(item));
			}
			return list;
		case JsonValueKind.Number:
			return element.GetDouble();
		case JsonValueKind.String:
			return element.GetString();
		case JsonValueKind.True:
			return true;
		case JsonValueKind.False:
			return false;
		default:
			return null;
		}
	}
}
