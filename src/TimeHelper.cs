/*
 * Converts between DateTime values and millisecond counts since the Unix epoch in local time. It
 * also splits a number of hours into whole hours, minutes and seconds.
 */
using UnityEngine;
using System;

/// <summary>
/// Time helper use to convert timestamp to datetime or reverse.
/// </summary>
public static class TimeHelper 
{
	public static DateTime GetDateTime(string timeStamp)
	{
		DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
		// Appending "0000" multiplies the millisecond count by 10000, turning it into ticks:
		// "1500" becomes 15,000,000 ticks, or 1.5 s. Non-numeric input makes long.Parse throw.
		long lTime = long.Parse(timeStamp + "0000");
		TimeSpan toNow = new TimeSpan(lTime);
		return dtStart.Add(toNow);
	}
	
	public static long GetTimeStamp(DateTime dateTime)
	{
		DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
		// Dividing the tick difference by 10000 gives milliseconds, the inverse of GetDateTime.
		long t = (dateTime.Ticks - dtStart.Ticks) / 10000;
		return t;
	}


	public static TimeSpan GetTimeSpanByHour(double totalHour)
	{
		// Truncates to whole seconds. Example: 1.505 h gives 5418 s, which is 1 h 30 min 18 s.
		int totalSecond = (int)(totalHour*3600);
		int hour = totalSecond / 3600;
		int minute = (totalSecond - hour*3600)/60;
		int second = totalSecond - hour*3600 - minute*60;
		return new TimeSpan(hour,minute,second);
	}



}
