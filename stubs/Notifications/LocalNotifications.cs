// Stand-in for the device's local notification service (not available here): logs each scheduled or cancelled
// notice to standard error and keeps the pending ones in memory.
using System;
using System.Collections.Generic;

public static class LocalNotifications
{
	/// <summary>One scheduled notice.</summary>
	public class Notice
	{
		public int id;
		public string message;
		public DateTime fireDate;
	}

	static readonly Dictionary<int, Notice> pending = new Dictionary<int, Notice>();

	/// <summary>The notices scheduled and not cancelled.</summary>
	public static List<Notice> Pending
	{
		get { return new List<Notice>(pending.Values); }
	}

	/// <summary>Schedules a notice; one with the same id is replaced.</summary>
	public static void Schedule(int id, string message, DateTime fireDate)
	{
		pending[id] = new Notice { id = id, message = message, fireDate = fireDate };
		Console.Error.WriteLine("[LocalNotification] scheduled #" + id + " at " + fireDate.ToString("yyyy-MM-dd HH:mm:ss") + ": " + message);
	}

	public static void Cancel(int id)
	{
		if (pending.Remove(id))
		{
			Console.Error.WriteLine("[LocalNotification] cancelled #" + id);
		}
	}

	public static void CancelAll()
	{
		pending.Clear();
		Console.Error.WriteLine("[LocalNotification] cancelled all");
	}
}
