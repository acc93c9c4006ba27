// Stand-in for Unity Analytics (engine not available here): each event or user id is written to standard error
// instead of being sent; every call succeeds.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult
	{
		Ok,
	}

	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			string data = eventData == null ? "" : string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value));
			System.Console.Error.WriteLine("Analytics: " + customEventName + " {" + data + "}");
			return AnalyticsResult.Ok;
		}

		public static AnalyticsResult SetUserId(string userId)
		{
			System.Console.Error.WriteLine("Analytics: user id " + userId);
			return AnalyticsResult.Ok;
		}
	}
}
