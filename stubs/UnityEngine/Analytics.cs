// Stand-in for Unity Analytics: CustomEvent prints the event and its values.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok }

	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
		{
			string values = eventData == null ? "" : " {" + string.Join(", ", eventData.Select(p => p.Key + ": " + p.Value)) + "}";
			Debug.Log("Analytics event: " + customEventName + values);
			return AnalyticsResult.Ok;
		}
	}
}
