using System.Collections.Generic;
using Lorrorio.Analytics;
using Lorrorio.Core;

/// <summary>
/// Hands game events to the analytics service, with their attributes given as key, value, key,
/// value...
/// </summary>
public class AnalyticsManager : IndestructibleSingletonBehaviour<AnalyticsManager>
{
	public void TagEvent(AnalyticsEvents analyticsEvent, params string[] keyValuePairs)
	{
		Dictionary<string, string> attributes = new Dictionary<string, string>();
		for (int i = 0; i < keyValuePairs.Length; i += 2)
		{
			attributes[keyValuePairs[i]] = i + 1 < keyValuePairs.Length ? keyValuePairs[i + 1] : "";
		}
		AnalyticsService.TagEvent(analyticsEvent.ToString(), attributes);
	}
}
