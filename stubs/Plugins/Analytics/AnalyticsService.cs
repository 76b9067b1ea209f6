// Stand-in for the analytics service AnalyticsManager reports to: one line per event in <persistentDataPath>/analytics.log.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Lorrorio.Analytics
{
	public static class AnalyticsService
	{
		public static void TagEvent(string eventName, Dictionary<string, string> attributes)
		{
			string line = eventName + " {" + string.Join(", ", attributes.Select(a => a.Key + "=" + a.Value)) + "}";
			File.AppendAllText(Path.Combine(Application.persistentDataPath, "analytics.log"), line + "\n");
			UnityEngine.Debug.Log("Analytics: " + line);
		}
	}
}
