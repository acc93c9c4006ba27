/*
 * Formats the time left until a DateTime, measured from baseTime or, when omitted, from
 * GameManager's current time. GetRemainingTime reports only the largest nonzero unit.
 * GetRemainingHHMM folds days into hours and caps the result at 99:59.
 */
using System;
using common;

public static class ExtensionDateTime
{
	public static string GetRemainingTime (this DateTime me, DateTime? baseTime = null) {
		if(baseTime == null){
			baseTime = util.MonoSingleton<GameManager>.instance.GetCurrentDateTime();
		}
		TimeSpan diff = me - (DateTime)baseTime;

		string remainingTime = String.Empty;
		int days = diff.Days;
		int hours = diff.Hours;
		int minutes = diff.Minutes;
		// 1 day 5 hours gives "1日", and 40 seconds gives "0分". A time already past gives negative
		// values such as "-2時間".
		if (days != 0)
		{
			remainingTime = days + "日";
		}
		else if (hours != 0)
		{
			remainingTime = hours + "時間";
		}
		else if (minutes != 0)
		{
			remainingTime = minutes + "分";
		}
		else
		{
			remainingTime = "0分";
		}

		return remainingTime;
	}

	//残り99時間を超える場合は99:59で返す
	public static string GetRemainingHHMM (this DateTime me, DateTime? baseTime = null)
	{
		if(baseTime == null){
			baseTime = util.MonoSingleton<GameManager>.instance.GetCurrentDateTime();
		}
		TimeSpan diff = me - (DateTime)baseTime;

		int days = diff.Days;
		int hours = diff.Hours;
		int minutes = diff.Minutes;
		// 1 day 3 hours 7 minutes becomes hours 27 and minutes 7 before formatting.
		hours = hours + days * 24;
		if (hours > 99)
		{
			hours = 99;
			minutes = 59;
		}


		return String.Format("{0}:{1}",hours.ToZeroPadding(2),minutes.ToZeroPadding(2));
	}
}
