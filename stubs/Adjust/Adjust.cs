// Stand-in for the Adjust SDK (com.adjust.sdk; attribution service not available here): logs each tracked event to
// standard error.
using System;
using System.Globalization;

namespace com.adjust.sdk
{
	public class AdjustEvent
	{
		internal readonly string eventToken;
		internal double? revenue;
		internal string currency;

		public AdjustEvent(string eventToken)
		{
			this.eventToken = eventToken;
		}

		public void setRevenue(double amount, string currency)
		{
			revenue = amount;
			this.currency = currency;
		}
	}

	public static class Adjust
	{
		public static void trackEvent(AdjustEvent adjustEvent)
		{
			string line = "Adjust: event " + adjustEvent.eventToken;
			if (adjustEvent.revenue != null)
			{
				line += " revenue " + adjustEvent.revenue.Value.ToString(CultureInfo.InvariantCulture) + " " + adjustEvent.currency;
			}
			Console.Error.WriteLine(line);
		}
	}
}
