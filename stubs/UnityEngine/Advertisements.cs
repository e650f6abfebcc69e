// Stand-in for the Unity Ads service (UnityEngine.Advertisements). The ad service is not rebuilt
// and no ad plays: readiness and the result are what the caller set; the result is Skipped until
// set.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		// A null zone is the default zone.
		static HashSet<string> readyZones = new HashSet<string>();
		static bool defaultReady;
		public static bool isSupported = true;
		public static ShowResult result = ShowResult.Skipped;
		public static List<string> shown = new List<string>();

		public static void SetReady(string zoneId, bool ready)
		{
			if (null == zoneId)
			{
				defaultReady = ready;
			}
			else if (ready)
			{
				readyZones.Add(zoneId);
			}
			else
			{
				readyZones.Remove(zoneId);
			}
		}

		public static bool IsReady(string zoneId = null)
		{
			return null == zoneId ? defaultReady : readyZones.Contains(zoneId);
		}

		public static void Show(string zoneId = null, ShowOptions options = null)
		{
			shown.Add(zoneId);
			if (null != options && null != options.resultCallback)
			{
				options.resultCallback(result);
			}
		}
	}
}
