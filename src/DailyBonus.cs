using UnityEngine;
using System;
using System.Globalization;

/// <summary>
/// One bonus per calendar day: the day of the last claim is kept in PlayerPrefs.
/// </summary>
public class DailyBonus
{
	private const string dateKey = "DailyBonusDate";
	private const string dateFormat = "yyyy-MM-dd";
	
	public bool CheckForDailyBonus()
	{
		// Available when the last claim (or none) was on another day.
		return PlayerPrefs.GetString(dateKey) != Today();
	}
	
	public void ClaimDailyBonus()
	{
		PlayerPrefs.SetString(dateKey, Today());
	}
	
	private string Today()
	{
		return DateTime.Now.ToString(dateFormat, CultureInfo.InvariantCulture);
	}
}
